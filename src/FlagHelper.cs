using System;

/// <summary>
/// Tests of the bits of flag enums.
/// </summary>
public static class FlagHelper
{
    /// <summary>
    /// True when every bit of flag is set in flags.
    /// </summary>
    public static bool Check<T>(T flags, T flag) where T : struct, Enum
    {
        return flags.HasFlag(flag);
    }

    /// <summary>
    /// True when the bits of flag are not all set in flags.
    /// </summary>
    public static bool Uncheck<T>(T flags, T flag) where T : struct, Enum
    {
        return !flags.HasFlag(flag);
    }
}

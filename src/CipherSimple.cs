using System;

/// <summary>
/// Symmetric encryption of the messages exchanged with the web pages.
/// </summary>
public static class CipherSimple
{
    /// <summary>
    /// The text encrypted with the key, as base64.
    /// </summary>
    public static string encrypt(string plain, byte[] key)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The text of a base64 message encrypted with the key.
    /// </summary>
    public static string decryptForBase64(string base64, byte[] key)
    {
        throw new NotImplementedException();
    }
}

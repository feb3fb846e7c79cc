using System;

/// <summary>
/// The server picker of test builds: lists the servers to choose from and keeps the choice,
/// optionally with custom API and notice addresses.
/// </summary>
public static class ServerSetManager
{
    /// <summary>
    /// The chosen server type, -1 while none is chosen.
    /// </summary>
    public static int serverValue = -1;

    public static string serverCustomApiURL;
    public static string serverCustomNoticeURL;

    public static void AddServerSet(string name, int value)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Shows the picker; onChosen runs once a server is chosen.
    /// </summary>
    public static void OpenGUI(Action onChosen)
    {
        throw new NotImplementedException();
    }
}

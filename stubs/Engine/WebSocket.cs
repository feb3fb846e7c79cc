// Stand-in for the "Simple Web Sockets for Unity WebGL" WebSocket wrapper: the notice socket.
using System;
using System.Collections;

public class WebSocket
{
    private readonly Uri url;

    public WebSocket(Uri url)
    {
        this.url = url;
    }

    // The game's addition to the wrapper.
    public bool IsConnected
    {
        get { throw new NotImplementedException(); }
    }

    // The last error's text, null when none.
    public string error
    {
        get { throw new NotImplementedException(); }
    }

    public IEnumerator Connect()
    {
        throw new NotImplementedException();
    }

    // The next received text, null when none is waiting.
    public string RecvString()
    {
        throw new NotImplementedException();
    }

    public void Close()
    {
        throw new NotImplementedException();
    }
}

// Stand-in for the "Simple Web Sockets for Unity WebGL" WebSocket wrapper: the notice socket, over
// System.Net.WebSockets. The socket connects and receives in the background; the frame loop only polls.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

public class WebSocket
{
    private readonly Uri url;
    private ClientWebSocket socket;
    private readonly ConcurrentQueue<string> messages = new ConcurrentQueue<string>();
    private volatile bool connected;
    private volatile string lastError;

    public WebSocket(Uri url)
    {
        this.url = url;
    }

    // The game's addition to the wrapper: opened, and not closed since by Close or by the server. A socket that
    // fails stays so, with its error, until Close.
    public bool IsConnected
    {
        get { return connected; }
    }

    // The last error's text, null when none.
    public string error
    {
        get { return lastError; }
    }

    // Yields until the socket is open or has failed.
    public IEnumerator Connect()
    {
        socket = new ClientWebSocket();
        // Straight to the server, as on a device; the http_proxy setting is for the game's WWW requests.
        socket.Options.Proxy = null;
        Task.Run(Run);
        while (!connected && lastError == null)
        {
            yield return 0;
        }
    }

    // Connects, then queues each text message received until the socket closes or fails.
    private async Task Run()
    {
        try
        {
            await socket.ConnectAsync(url, CancellationToken.None);
        }
        catch (Exception)
        {
            // The wrapper's text for a failed connect, which the game tests for.
            lastError = "An exception has occurred while connecting.";
            socket.Dispose();
            return;
        }
        connected = true;
        byte[] buffer = new byte[4096];
        MemoryStream message = new MemoryStream();
        try
        {
            while (true)
            {
                WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                message.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    messages.Enqueue(Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                }
            }
        }
        catch (Exception e)
        {
            // A failure after Close is the end of the closed socket, not an error.
            if (connected)
            {
                lastError = e.Message;
                return;
            }
        }
        connected = false;
        socket.Dispose();
    }

    // The next received text, null when none is waiting.
    public string RecvString()
    {
        string text;
        return messages.TryDequeue(out text) ? text : null;
    }

    // Starts the closing handshake of an open socket; the background receive ends with the server's answer. A
    // socket that failed or was closed by the server is only released.
    public void Close()
    {
        if (socket != null && socket.State == WebSocketState.Open)
        {
            socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
        }
        else
        {
            socket?.Dispose();
        }
        connected = false;
    }
}

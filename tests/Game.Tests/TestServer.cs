using System;
using System.Net;
using System.Net.Sockets;
using Server;

namespace Game.Tests
{
    /// <summary>
    /// The game server stand-in, started in the test process on a free port, with http_proxy
    /// pointing the game at it: start it before TestGame.Start, whose Host.LoadFirstScene reads
    /// http_proxy, and Stop it at the end of the test.
    /// </summary>
    static class TestServer
    {
        public static GameServer Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
            return GameServer.Start(port);
        }
    }
}

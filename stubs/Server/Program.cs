// Stand-in for the game server, not the real one: `dotnet run --project stubs/Server -- <port>`
// serves 127.0.0.1:<port> until the process is stopped.
using System;
using System.Threading;

namespace Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            var server = GameServer.Start(int.Parse(args[0]));
            Console.WriteLine("Game server stand-in on " + server.Host);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

// Stand-in for the game server, not the real one: `dotnet run --project stubs/Server -- <port>`
// serves 127.0.0.1:<port> until the process is stopped. A line "<language> <text>" typed on its stdin goes
// out on the notice socket as a notice in that language.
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
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Split(' ', 2);
                short language;
                if (parts.Length == 2 && short.TryParse(parts[0], out language))
                    server.Notices.Notice(language, parts[1]);
                else
                    Console.WriteLine("A notice is typed as: <language> <text>");
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

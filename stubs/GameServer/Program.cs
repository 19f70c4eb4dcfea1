// Stand-in for the game's servers: runs on http://127.0.0.1:PORT/ (PORT from the first argument, default 12008)
// until it is stopped (Ctrl+C or a kill).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 12008;
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine("GameServer stand-in listening on " + server.BaseUrl);
                stop.Wait();
            }
        }
    }
}

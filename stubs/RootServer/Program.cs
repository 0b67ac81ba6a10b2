// Stand-in for the root coordination server: `RootServer PORT STATE.db` answers on 127.0.0.1:PORT
// until it is stopped.
using System;
using System.Threading;

namespace RootServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: RootServer PORT STATE.db");
                return 2;
            }
            using (var server = new Server(port, args[1]))
            {
                server.Start();
                Console.WriteLine("Root server stand-in on " + server.Prefix);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }
    }
}

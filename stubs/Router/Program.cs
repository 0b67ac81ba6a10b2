// Stand-in for the router: `Router PORT` relays on 127.0.0.1:PORT until it is stopped.
using System;
using System.Threading;

namespace Router
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: Router PORT");
                return 2;
            }
            using (var server = new Server(port))
            {
                server.Start();
                Console.WriteLine("Router stand-in on 127.0.0.1:" + server.Port);
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                stop.Wait();
            }
            return 0;
        }
    }
}

// Stand-in for the game's content back-end: starts ContentServer on 127.0.0.1 and runs until the
// process is stopped (Ctrl+C).
using System;
using System.Threading;

namespace ContentBackend
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : ContentServer.DefaultPort;
            using (ContentServer server = ContentServer.Start(port))
            {
                Console.WriteLine("Content back-end on http://127.0.0.1:" + port + "/ (Ctrl+C stops it)");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

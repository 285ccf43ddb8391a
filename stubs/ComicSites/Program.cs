/*
 * Serves FOLDER as the comic sites on loopback, never returning.
 */
using System;
using System.Threading;

namespace ComicSites
{
    /// <summary>
    /// ComicSites FOLDER [PORT]: serves FOLDER on 127.0.0.1 until stopped.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ComicSites FOLDER [PORT]");
                Environment.Exit(2);
            }
            var server = new SitesServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0);
            server.Start();
            Console.WriteLine($"Serving {args[0]} as the comic web sites: http_proxy=http://127.0.0.1:{server.Port}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

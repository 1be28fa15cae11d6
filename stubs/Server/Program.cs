// Runs the server stand-in on its own: `dotnet run --project stubs/Server [--urls http://127.0.0.1:PORT]`
// serves on that address (a free port when none is given) until Ctrl+C.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int at = Array.IndexOf(args, "--urls");
            string url = at >= 0 && at + 1 < args.Length ? args[at + 1] : "http://127.0.0.1:0";
            using var server = StubServer.Start(url);
            Console.WriteLine($"Server stand-in listening on {server.BaseUrl}");
            Console.WriteLine($"  GLOBALBOOKER_DEFAULT_URL={server.DefaultUrl}");
            Console.WriteLine($"  GOOGLE_MAPS_API_URL={server.GoogleMapsApiUrl}");
            var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.Wait();
        }
    }
}

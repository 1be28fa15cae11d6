// Starts the app as the host does (WelraRenApplication through its JNI constructor, then OnCreate)
// in a fresh home folder, and a local HTTP listener whose replies each test sets. The model and its
// web clients are process-wide, so the tests that use them share this fixture in the "model"
// collection; the listener serves the ServiceHome lane, which no job of the app (nor the Device
// tests, which bind the Default and Host clients to the server stand-in) uses.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Android.Runtime;
using WelraRen;
using Xunit;

namespace GlobalBooker.Tests
{
    [CollectionDefinition("model")]
    public class ModelCollection : ICollectionFixture<ModelFixture>
    {
    }

    public class ModelFixture : IDisposable
    {
        public record Call(string Method, string Path, string Body);

        readonly HttpListener _listener = new HttpListener();

        public string Home { get; }
        public string BaseUrl { get; }
        public List<Call> Calls { get; } = new List<Call>();
        // Answers a call with a status and a body; set by each test.
        public Func<Call, (int Status, string Body)> Reply { get; set; }

        public ModelFixture()
        {
            Home = NewHome();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/GA";
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            Task.Run(Serve);
            var context = SynchronizationContext.Current;
            Looper.PrepareMainLooper();
            new WelraRenApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer).OnCreate();
            Looper.MainLooper.RunPending();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        // A fresh HOME with the Documents folder, where the realm files land.
        public static string NewHome()
        {
            string home = Path.Combine(Path.GetTempPath(), "gbtests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            Environment.SetEnvironmentVariable("HOME", home);
            return home;
        }

        async Task Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await _listener.GetContextAsync(); } catch (Exception) { return; }
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var call = new Call(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body);
                lock (Calls) Calls.Add(call);
                var (status, reply) = Reply?.Invoke(call) ?? (404, "");
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        // Runs the work on the main looper, as the screens do, and pumps it until done() or ten seconds.
        public bool Run(Action work, Func<bool> done)
        {
            Looper.MainLooper.Post(work, 0);
            return Looper.MainLooper.RunUntil(done, TimeSpan.FromSeconds(10));
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}

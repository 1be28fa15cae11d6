// Stand-in for the servers the app calls: starts the ASP.NET Core service on 127.0.0.1 and routes
// each request to the booking web API, the Google Maps web services or a payment gateway.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Server
{
    /// <summary>An HTTP answer: status, content type and body.</summary>
    public sealed record Reply(int Status, string ContentType, byte[] Body)
    {
        public static Reply Text(int status, string contentType, string text) => new Reply(status, contentType, Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// The server stand-in. Start() binds 127.0.0.1 on a free port; the app reaches the booking API
    /// through DefaultUrl (GLOBALBOOKER_DEFAULT_URL) and the Google services through GoogleMapsApiUrl
    /// (GOOGLE_MAPS_API_URL). State holds everything the server stored or sent; AdvanceTime moves its
    /// clock on, so bookings progress without waiting.
    /// </summary>
    public sealed class StubServer : IDisposable
    {
        private WebApplication _app;
        private BookingApi _bookingApi;
        private GoogleApi _googleApi;
        private PaymentGateways _payments;

        public ServerState State { get; private set; } = new ServerState();

        /// <summary>e.g. "http://127.0.0.1:43121/"</summary>
        public string BaseUrl { get; private set; }

        /// <summary>The value for GLOBALBOOKER_DEFAULT_URL: requests arrive at /GA/{SystemGroup}/api/...</summary>
        public string DefaultUrl => BaseUrl + "GA";

        /// <summary>The value for GOOGLE_MAPS_API_URL: requests arrive at /maps/api/{service}/json.</summary>
        public string GoogleMapsApiUrl => BaseUrl.TrimEnd('/');

        public DateTime Now => State.Clock.Now;

        /// <summary>The Google client id and URL-safe Base64 signing key the configuration hands out; directions requests signed with them are checked.</summary>
        public string GoogleClientId { get; } = "gme-welraren";

        public string GooglePrivateKey { get; } = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(20)).Replace('+', '-').Replace('/', '_');

        /// <summary>Starts the server; with a data folder, its state is kept in a file there and loaded at the next start.</summary>
        public static StubServer Start(string url = "http://127.0.0.1:0", string dataFolder = null)
        {
            var server = new StubServer();
            if (dataFolder != null)
                server.State = ServerState.Load(Path.Combine(dataFolder, "server-state.json"));
            server._bookingApi = new BookingApi(server);
            server._googleApi = new GoogleApi(server);
            server._payments = new PaymentGateways(server);

            var builder = WebApplication.CreateEmptyBuilder(new WebApplicationOptions());
            builder.WebHost.UseKestrelCore();
            builder.WebHost.UseUrls(url);
            builder.Services.AddLogging(logging => logging.SetMinimumLevel(LogLevel.Warning));
            builder.Services.AddSingleton<IHostLifetime, EmbeddedLifetime>();
            server._app = builder.Build();
            server._app.Run(server.HandleAsync);
            server._app.StartAsync().GetAwaiter().GetResult();
            string address = server._app.Urls.First().Replace("localhost", "127.0.0.1").Replace("[::1]", "127.0.0.1");
            server.BaseUrl = address.TrimEnd('/') + "/";
            return server;
        }

        /// <summary>Points this process's app code at the server: sets GLOBALBOOKER_DEFAULT_URL and GOOGLE_MAPS_API_URL.</summary>
        public void SetEnvironment()
        {
            Environment.SetEnvironmentVariable("GLOBALBOOKER_DEFAULT_URL", DefaultUrl);
            Environment.SetEnvironmentVariable("GOOGLE_MAPS_API_URL", GoogleMapsApiUrl);
        }

        /// <summary>Moves the server's clock on; bookings that move on with it are pushed to their customers' devices.</summary>
        public void AdvanceTime(TimeSpan by)
        {
            lock (State)
            {
                State.Clock.Advance(by);
                _bookingApi.PushStatusChanges();
            }
        }

        public void Stop()
        {
            if (_app == null)
                return;
            _app.StopAsync().GetAwaiter().GetResult();
            lock (State)
                State.Save();
            ((IDisposable)_app).Dispose();
            _app = null;
        }

        public void Dispose() => Stop();

        /// <summary>Leaves Ctrl+C and SIGTERM to the process that hosts the server (the Device, a test, Program).</summary>
        private sealed class EmbeddedLifetime : IHostLifetime
        {
            public Task WaitForStartAsync(CancellationToken cancellationToken) => Task.CompletedTask;

            public Task StopAsync(CancellationToken cancellationToken) => Task.CompletedTask;
        }

        private async Task HandleAsync(HttpContext context)
        {
            string path = context.Request.Path.Value ?? "/";
            string body;
            using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
                body = await reader.ReadToEndAsync();

            Reply reply;
            try
            {
                lock (State)
                {
                    if (path.StartsWith("/maps/api/", StringComparison.OrdinalIgnoreCase))
                        reply = _googleApi.Handle(path, context.Request.Query, context.Request.QueryString.Value);
                    else if (path.StartsWith("/payments/", StringComparison.OrdinalIgnoreCase))
                        reply = _payments.Handle(path.Substring("/payments/".Length), context.Request.Query, body);
                    else
                        reply = _bookingApi.Handle(path, body);
                    State.Save();
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine($"[server] {path}: {exc}");
                reply = Reply.Text((int)HttpStatusCode.InternalServerError, "text/plain", exc.Message);
            }

            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType;
            await context.Response.Body.WriteAsync(reply.Body);
        }
    }
}

/*
 * These tests check three things about web API requests sent through the shared model: that each
 * request posts a JSON body with Header and Data to its API path, that the reply is parsed into
 * the paired response type, and that the result is reported through OnSuccess or OnFailed. Each
 * test sets the fixture's Reply function and sends requests through Send. It then checks the
 * recorded outcomes and the calls the fixture captured. The constructor points the model at the
 * fixture and clears the captured calls, so counts start at zero in each test.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using NordeRo.GlobalBooker.Models;
using NordeRo.GlobalBooker.Networking;
using NordeRo.GlobalBooker.Networking.Booking;
using NordeRo.GlobalBooker.Networking.PromotionCode;
using NordeRo.GlobalBooker.RequestData;
using NordeRo.GlobalBooker.ResponseData;
using Xunit;

namespace GlobalBooker.Tests
{
    /// <summary>
    /// In xUnit, classes in one collection never run in parallel. This matters because the
    /// constructor changes the singleton model's ServiceHomeURL.
    /// </summary>
    [Collection("model")]
    public class WebAPIRequestTests
    {
        /// <summary>
        /// ErrorCode 0 with Message m1, so a verify request that succeeds records "success:m1".
        /// </summary>
        const string Ok = "{\"Header\":{\"ErrorCode\":0},\"Data\":{\"Message\":\"m1\"}}";

        // No ...Response class is paired with this name.
        class UnpairedVerifyPromoCodeRequest : VerifyPromoCodeRequest
        {
            public UnpairedVerifyPromoCodeRequest() : base(RequestType.ServiceHome, new VerifyPromoCodeRequestData()) { }
        }

        readonly ModelFixture _server;
        /// <summary>
        /// Outcomes are kept in the order the callbacks fire. Send waits for this count to grow.
        /// </summary>
        readonly List<string> _outcomes = new List<string>();

        public WebAPIRequestTests(ModelFixture server)
        {
            _server = server;
            GlobalBookerModel.Instance.ServiceHomeURL = server.BaseUrl;
            // Cleared under the same lock that CallCount reads with.
            lock (server.Calls) server.Calls.Clear();
        }

        // With the model as delegate, as the model sends its requests; allowed while logged out.
        T Send<T>(T request) where T : WebAPIRequest
        {
            request.Delegate = GlobalBookerModel.Instance;
            request.SendWhenLoggedOut = true;
            // Verify replies record their Message. Other response types fall back to Success, e.g.
            // "success:True" for the status request.
            request.OnSuccess += (r, response) => _outcomes.Add("success:" + ((response.Response as VerifyPromoCodeResponseData)?.Message ?? response.Success.ToString()));
            request.OnFailed += r => _outcomes.Add("failed");
            int before = _outcomes.Count;
            // Run must return true once a new outcome appears. A request that raises no callback
            // would fail this assert, which is why the unpaired test waits on CallCount instead.
            Assert.True(_server.Run(() => request.Execute(), () => _outcomes.Count > before));
            return request;
        }

        VerifyPromoCodeRequest Verify() => new VerifyPromoCodeRequest(RequestType.ServiceHome, new VerifyPromoCodeRequestData { PromoCode = "SPRING10" });

        int CallCount { get { lock (_server.Calls) return _server.Calls.Count; } }

        [Fact]
        public void PostsHeaderAndDataToTheSystemGroupPathAndParsesThePairedReply()
        {
            _server.Reply = call => (200, Ok);
            Send(Verify());
            // The booking id 42 becomes part of the path, and this request sends no Data.
            Send(new StatusRequest(RequestType.ServiceHome, "42"));

            Assert.Equal(new[] { "success:m1", "success:True" }, _outcomes);
            Assert.Equal(new[] { "POST /GA/ATPG/api/PromotionCode/VerifyPromoCode", "POST /GA/ATPG/api/Booking/42/Status" },
                _server.Calls.Select(c => c.Method + " " + c.Path));
            var body = JObject.Parse(_server.Calls[0].Body);
            Assert.Equal(JTokenType.Object, body["Header"].Type);
            Assert.Equal("SPRING10", (string)body["Data"]["PromoCode"]);
            Assert.Null(JObject.Parse(_server.Calls[1].Body)["Data"]);
        }

        [Fact]
        public void AnyStatusButOkFailsWithoutRetry()
        {
            foreach (int status in new[] { 201, 500 })
            {
                _server.Reply = call => (status, Ok);
                // Neither 201 nor 500 is retried. Only 200 succeeds.
                Assert.Equal(0, Send(Verify()).RetryCount);
            }
            Assert.Equal(new[] { "failed", "failed" }, _outcomes);
            Assert.Equal(2, CallCount);
        }

        [Fact]
        public void TimeoutStatusIsRetriedWhileTheModelAllows()
        {
            var statuses = new Queue<int>(new[] { 408, 504, 200 });
            _server.Reply = call => (statuses.Dequeue(), Ok);
            // Both 408 and 504 are retried, and 200 arrives on the third call, so RetryCount is 2.
            Assert.Equal(2, Send(Verify()).RetryCount);
            Assert.Equal(new[] { "success:m1" }, _outcomes);

            _server.Reply = call => (504, Ok);
            // A constant 504 stops after 3 retries, which means 4 calls and then a failure.
            Assert.Equal(3, Send(Verify()).RetryCount);
            Assert.Equal(new[] { "success:m1", "failed" }, _outcomes);
            // The first send made 3 calls and the second made 4.
            Assert.Equal(3 + 4, CallCount);
        }

        [Fact]
        public void ReplyWithoutAResponseClassRaisesNeitherCallback()
        {
            _server.Reply = call => (200, Ok);
            var unpaired = new UnpairedVerifyPromoCodeRequest();
            unpaired.OnSuccess += (r, response) => _outcomes.Add("unpaired success");
            unpaired.OnFailed += r => _outcomes.Add("unpaired failed");
            // Neither callback fires here, so the wait is on the server call instead.
            Assert.True(_server.Run(() => unpaired.Execute(), () => CallCount == 1));
            Send(Verify());

            // Only the later verify's outcome appears, so the unpaired request raised nothing.
            Assert.Equal(new[] { "success:m1" }, _outcomes);
            Assert.Equal(2, CallCount);
        }
    }
}

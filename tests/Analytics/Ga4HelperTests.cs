/*
 * Checks that the analytics helper posts its queued events to the endpoint it is given. A local
 * HttpListener records the query string and JSON body of each request it receives. The case sets
 * Endpoint, initializes tracking with client, measurement ID, secret and app details, queues 26
 * events and calls SendEvents. With at most 25 events allowed in a request, the events have to
 * arrive split over more than one request.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using EvriTra.DataAnalytics.GoogleAnalytics;
using Newtonsoft.Json.Linq;
using Xunit;

namespace EvriTra.SmartBrowser.Tests.Analytics
{
    public class Ga4HelperTests
    {
        [Fact]
        public void SendEvents_PostsTheCollectedEventsToTheEndpointSetting_AtMost25ARequest()
        {
            // A concurrent queue, because the listener loop writes from a pool thread while the
            // test reads it.
            var requests = new ConcurrentQueue<(string Query, JObject Body)>();
            int port = FreePort();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            // Serves requests on a pool thread, answering each one with 204 while the listener is
            // listening.
            Task.Run(() =>
            {
                while (listener.IsListening)
                {
                    var context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    requests.Enqueue((context.Request.Url.Query, JObject.Parse(body)));
                    context.Response.StatusCode = 204;
                    context.Response.Close();
                }
            });

            // Points the helper at the local listener; only the query string of each request is
            // checked, not the path.
            Ga4Helper.Endpoint = $"http://127.0.0.1:{port}/mp/collect";
            Ga4Helper.InitializeGA4Tracking("user-1", "G-TEST", "secret", "2025", "Smart Browser", "7");
            Ga4Helper.SendSuccessEventToGa("FamilyTaggingAddTagCmd", "None");
            Ga4Helper.SendFailedEventToGa("ModifyFamiliesFormSaveClick");
            // These 24 events plus the two above make 26.
            for (int i = 0; i < 24; i++)
                Ga4Helper.SendSuccessEventToGa("TestBatchCmd" + i);
            // The assertions read the queue straight after this call, so they depend on SendEvents
            // returning only after its requests have been answered.
            Ga4Helper.SendEvents();

            Assert.All(requests, r => Assert.Equal("?measurement_id=G-TEST&api_secret=secret", r.Query));
            Assert.All(requests, r => Assert.Equal("user-1", (string)r.Body["client_id"]));
            // Each request must carry between 1 and 25 events; an empty batch also fails.
            Assert.All(requests, r => Assert.InRange(((JArray)r.Body["events"]).Count, 1, 25));
            var events = requests.SelectMany(r => r.Body["events"]).ToList();
            var tagEvent = events.Single(e => (string)e["name"] == "FamilyTaggingAddTagCmd");
            var saveEvent = events.Single(e => (string)e["name"] == "ModifyFamiliesFormSaveClick");
            Assert.Equal("Success", (string)tagEvent["params"]["result"]);
            Assert.Equal("Failed", (string)saveEvent["params"]["result"]);
            Assert.Equal("2025", (string)saveEvent["params"]["app_version"]);
            Assert.Equal(24, events.Count(e => ((string)e["name"]).StartsWith("TestBatchCmd")));
        }

        /// <summary>
        /// Binds to port 0 so the OS picks an unused loopback port, then stops so the HttpListener
        /// can take it.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}

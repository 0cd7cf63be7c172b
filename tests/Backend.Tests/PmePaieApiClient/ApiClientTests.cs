/*
 * Exercises the shared REST client by serving single requests from a local HttpListener and
 * checking what arrived: the URL built from path and query parameters, the bearer and extra
 * headers, and JSON and multipart bodies. Exchange owns the listener for one request. Each test
 * passes it a lambda that points the client's Server at the listener and makes one call, and the
 * served request and body come back for assertions. Other tests check that an error code travels
 * from the client through the static Logger to a helper and its manager, that a transport failure
 * reaches the caller inside an AggregateException, and that the log file written while logging is
 * enabled does not hold the logged text.
 */
using PmePaieApiClient.ApiClient;
using PmePaieApiClient.COMModels;
using PmePaieApiClient.Client.COMModels;
using PmePaieApiClient.Core.Client;
using PmePaieApiClient.Core.CustomException;
using PmePaieApiClient.Helper.COMModels;
using PmePaieApiClient.Log;
using PmePaieApiClient.Manager.COMModels;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Backend.Tests.PmePaieApiClient
{
    public class ApiClientTests
    {
        /// <summary>
        /// The test expects this body to serialize under the property's own lowercase name, as
        /// {"name":"Dupont"}.
        /// </summary>
        public class JsonBody : ApiJsonBody
        {
            public string name { get; set; }
        }

        /// <summary>
        /// Only Key, which is both Required and display-named activationKey, is expected as a form
        /// field named activationKey; Ignored has neither attribute, and its default text must not
        /// appear in the body.
        /// </summary>
        public class FormBody : ApiMultipartDataBody
        {
            [Required, DisplayName("activationKey")]
            public string Key { get; set; }
            public string Ignored { get; set; } = "not sent";
        }

        /// <summary>
        /// Exposes the protected client factory so a test can get the client named probe, the same
        /// name under which the transport-failure test registers this helper.
        /// </summary>
        public class ProbeHelper : ApiHelper
        {
            public ProbeHelper(IHttpClientFactory clientFactory, IApiHelperManager manager) : base(clientFactory, manager) { }
            public HttpClient Client() => _httpClientFactory.CreateClient("probe");
        }

        /// <summary>
        /// Binding to port 0 makes the OS pick an unused loopback port, which is read back and
        /// released so its number can be reused: for a listener in Exchange, or as a port where
        /// nothing answers.
        /// </summary>
        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Answers one request on a free local port and gives back what it received.
        /// </summary>
        private static (string result, HttpListenerRequest request, string body) Exchange(int status, string answer, Func<ApiClient, string, string> call)
        {
            int port = FreePort();
            var listener = new HttpListener();
            // HttpListener prefixes must end with a slash; the same base URL is handed to the call
            // as the client's Server.
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            try
            {
                // Both are written by the serving task and read only after serve.Wait(), which
                // orders the accesses.
                HttpListenerRequest request = null;
                string body = null;
                // The single request is served on a pool thread because the client call below
                // blocks this thread until the answer arrives.
                var serve = Task.Run(() =>
                {
                    var context = listener.GetContext();
                    request = context.Request;
                    // The whole body is read before the status and answer are written, so the body
                    // is available even for error statuses.
                    body = new StreamReader(request.InputStream).ReadToEnd();
                    context.Response.StatusCode = status;
                    var bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    // Closing the response completes the exchange, which lets the blocked client
                    // call return.
                    context.Response.Close();
                });
                // The fixed token tok-1 is what the Get test expects to find as "Bearer tok-1" in
                // the Authorization header.
                var client = new ApiClient(new AuthorizationExternalBearerToken("tok-1"));
                string result = call(client, $"http://127.0.0.1:{port}/");
                // If the serving task failed, Wait rethrows its exception wrapped in an
                // AggregateException.
                serve.Wait();
                return (result, request, body);
            }
            finally
            {
                // Runs even when the call or the wait throws, so the port is released.
                listener.Close();
            }
        }

        [Fact]
        public void Get_BuildsPathAndQueryAndSendsBearer()
        {
            // Path and Url parameters are added interleaved. The expected RawUrl shows path
            // segments appended after the resource in insertion order ("/12/items") and the Url
            // ones joined as "?a=1&b=2".
            var (result, request, _) = Exchange(200, "ok", (client, server) =>
            {
                client.Server = server;
                var parameters = new ApiParameters();
                parameters.AddParameters(ApiParameterType.Path, "12");
                parameters.AddParameters(ApiParameterType.Url, "a=1");
                parameters.AddParameters(ApiParameterType.Path, "items");
                parameters.AddParameters(ApiParameterType.Url, "b=2");
                var header = new ApiStandardHeader();
                header.AddHeader("X-Gravitee-Api-Key", "key-1");
                // A bare HttpClient with no base address, so the full URL must come from the
                // client's Server plus the resource.
                return client.Get(new HttpClient(), "/api/things", header, parameters);
            });
            Assert.Equal("ok", result);
            Assert.Equal("/api/things/12/items?a=1&b=2", request.RawUrl);
            Assert.Equal("Bearer tok-1", request.Headers["Authorization"]);
            Assert.Equal("key-1", request.Headers["X-Gravitee-Api-Key"]);
        }

        [Fact]
        public void Post_SendsJsonBody()
        {
            var (_, request, body) = Exchange(200, "{}", (client, server) =>
            {
                client.Server = server;
                // Header and parameters may be null when only a body is sent.
                return client.Post(new HttpClient(), "/json", null, null, new JsonBody { name = "Dupont" });
            });
            Assert.Equal("POST", request.HttpMethod);
            Assert.StartsWith("application/json", request.ContentType);
            Assert.Equal("{\"name\":\"Dupont\"}", body);
        }

        [Fact]
        public void Post_SendsMultipartFieldsOfRequiredDisplayNamedProperties()
        {
            var (_, request, body) = Exchange(200, "{}", (client, server) =>
            {
                client.Server = server;
                return client.Post(new HttpClient(), "/form", null, null, new FormBody { Key = "ABC-123" });
            });
            Assert.StartsWith("multipart/form-data", request.ContentType);
            Assert.Contains("name=activationKey", body);
            Assert.Contains("ABC-123", body);
            Assert.DoesNotContain("not sent", body);
        }

        [Fact]
        public void ErrorAnswer_SetsLastHttpCodeAndReachesHelperAndManagerThroughLogger()
        {
            // The helper is built on this manager before the failing call, so the later assertions
            // can see what Logger.Error hands on to each of them.
            var manager = new ApiHelperManager(EnEnvironement.Local);
            IApiHelper helper = new ApiHelper(manager);
            ApiClient client = null;
            var (_, _, _) = Exchange(404, "no such employee", (c, server) =>
            {
                client = c;
                c.Server = server;
                // A 404 answer makes Get throw an AggregateException; the code and the answer text
                // stay readable on the client afterwards.
                var e = Assert.Throws<AggregateException>(() => c.Get(new HttpClient(), "/missing", null));
                // The code and message are logged explicitly, wrapped with the caught exception.
                Logger.Error(new ApiClientException(c.LastHttpCode, c.LastHttpErrorMessage, e));
                return null;
            });
            Assert.Equal(404, client.LastHttpCode);
            Assert.Contains("no such employee", client.LastHttpErrorMessage);
            Assert.Equal(404, helper.InternalLastHttpErrorCode);
            Assert.Contains("no such employee", helper.InternalLastErrorMessage);
            Assert.Equal(404, manager.LastHttpErrorCode);
            Assert.Contains("no such employee", manager.LastErrorMessage);

            // A plain string error is expected to reset the manager's code to 0 and to replace its
            // message with the given text.
            Logger.Error("plain failure");
            Assert.Equal(0, manager.LastHttpErrorCode);
            Assert.Equal("plain failure", manager.LastErrorMessage);

            // A discarded manager and its helper are not kept alive by the static Logger events.
            // They are made on a thread of their own, whose stack is gone before the collection;
            // the first service that the process builds may stay referenced by the framework's
            // one-time set-up, so the check is made on a second one.
            WeakReference discarded = null;
            // Locals inside this lambda die with the thread; only the WeakReference from the
            // second call escapes.
            var thread = new System.Threading.Thread(() => { Discarded(); discarded = Discarded(); });
            thread.Start();
            thread.Join();
            // Several rounds of collection and finalization, so objects released only after their
            // finalizers run are also gone before IsAlive is checked.
            for (int i = 0; i < 3; i++)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            Assert.False(discarded.IsAlive);
        }

        /// <summary>
        /// A manager with a helper of its own, then dropped; the helper holds its manager.
        /// </summary>
        private static WeakReference Discarded()
        {
            var manager = new ApiHelperManager(EnEnvironement.Local);
            // The helper returned by the registration is dropped at once, and only a weak
            // reference to the manager leaves the method.
            ApiClientManager.AddService<IApiHelper, ApiHelper>("discarded", new Uri("http://127.0.0.1/"), manager, null, null);
            return new WeakReference(manager);
        }

        [Fact]
        public void ServiceClient_TransportFailureReachesTheCallerUnwrapped()
        {
            // FreePort gives a port with no listener, so the request fails at connection time.
            var helper = (ProbeHelper)ApiClientManager.AddService<IApiHelper, ProbeHelper>("probe", new Uri($"http://127.0.0.1:{FreePort()}/"), new ApiHelperManager(EnEnvironement.Local), null, null);
            // The test expects an HttpRequestException as the direct inner exception, with no
            // client-specific exception wrapped around it.
            var e = Assert.Throws<AggregateException>(() => new ApiClient(null).Get(helper.Client(), "missing", null));
            Assert.IsType<HttpRequestException>(e.InnerException);
        }

        [Fact]
        public void EncryptedLogFile_HoldsNoPlainText()
        {
            var manager = new ApiHelperManager(EnEnvironement.Local);
            var folder = Path.Combine(Path.GetTempPath(), "Northwind", "Paie i7");
            // Starting one second back lets a file written during this test pass the last-write
            // filter even when file times are coarse.
            DateTime start = DateTime.Now.AddSeconds(-1);
            // Logging is turned off in finally so the other tests do not write log files.
            manager.EnableLog = true;
            try
            {
                ApiClientManager.log.Info("plain marker 4242 of the log");
                // Writes the buffered entries out before the folder is searched.
                manager.FlushLog();
            }
            finally
            {
                manager.EnableLog = false;
            }
            // Only log files named with the ApiClientManager.Namespaces prefix and a .dat
            // extension, written since start, are checked.
            var files = Directory.GetFiles(folder, ApiClientManager.Namespaces + "_*.dat*").Where(f => File.GetLastWriteTime(f) >= start).ToArray();
            Assert.NotEmpty(files);
            // At least one file is over 16 bytes, so the test fails if nothing was written rather
            // than passing on empty files.
            Assert.Contains(files, f => new FileInfo(f).Length > 16);
            // Each file's bytes are decoded as UTF-8 and must not contain the marker digits.
            Assert.All(files, f => Assert.DoesNotContain("4242", Encoding.UTF8.GetString(File.ReadAllBytes(f))));
        }
    }
}

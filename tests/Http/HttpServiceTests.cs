/*
 * Runs HttpService against a real HttpListener on loopback, covering synchronous and asynchronous
 * GET, streamed GET, download with progress, POST, error statuses and the caller-address lookup.
 * One LocalServer is built for the test collection and handed to HttpServiceTests through its
 * constructor. The server records the Accept header of the last request so that a test can check
 * what the client sent. The address lookup reads its URL from the ERP_CHECK_IP_ADDRESS environment
 * variable, which the tests set and then clear.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ERP.ProductLicensingServer.Messages;
using Utilities;
using Xunit;

namespace Tests.Http
{
    // An HttpListener on 127.0.0.1: /text, /echo (POST body back), /big (300000 bytes), /ip (the caller's address, quoted); else 500.
    public sealed class LocalServer : IDisposable
    {
        /// <summary>
        /// The byte cast wraps, so the content repeats 0 to 255; the download test compares it byte
        /// for byte.
        /// </summary>
        public static readonly byte[] Big = Enumerable.Range(0, 300000).Select(i => (byte)i).ToArray();
        private readonly HttpListener _listener = new HttpListener();
        public string Url { get; }
        public string LastAccept { get; private set; }

        public LocalServer()
        {
            Url = $"http://127.0.0.1:{FreePort()}/";
            _listener.Prefixes.Add(Url);
            _listener.Start();
            Task.Run(Serve);
        }

        /// <summary>
        /// Binds port 0 so the OS picks a free port, reads that port back and releases it; the
        /// caller binds it again afterwards.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private async Task Serve()
        {
            while (true)
            {
                var context = await _listener.GetContextAsync();
                var request = context.Request;
                // Overwritten on each request, so LastAccept reflects only the most recent call.
                LastAccept = request.Headers["Accept"];
                var body = request.Url.AbsolutePath switch
                {
                    "/text" => Encoding.UTF8.GetBytes("hello"),
                    "/echo" => Encoding.UTF8.GetBytes("got " + new StreamReader(request.InputStream).ReadToEnd()),
                    "/big" => Big,
                    "/ip" => Encoding.UTF8.GetBytes($"\"{request.RemoteEndPoint.Address}\""),
                    _ => null,
                };
                // Any path not in the switch gives 500 with an empty body, which the error tests
                // rely on.
                context.Response.StatusCode = body == null ? 500 : 200;
                context.Response.ContentLength64 = body?.Length ?? 0;
                context.Response.OutputStream.Write(body ?? Array.Empty<byte>());
                // Closing the response sends it; the loop then waits for the next request.
                context.Response.Close();
            }
        }

        public void Dispose() => _listener.Close();
    }

    // The IP setting is process-wide, so these tests run alone.
    [CollectionDefinition("Http", DisableParallelization = true)]
    public class HttpCollection : ICollectionFixture<LocalServer>
    {
    }

    [Collection("Http")]
    public class HttpServiceTests
    {
        private readonly LocalServer _server;
        private readonly HttpService _http = HttpService.Default;

        public HttpServiceTests(LocalServer server)
        {
            _server = server;
        }

        [Fact]
        public async Task Get_SyncAsyncWithAcceptAndStream()
        {
            Assert.Equal("hello", _http.Get(_server.Url + "text"));
            Assert.Equal("hello", await _http.GetAsync(_server.Url + "text", "application/json"));
            Assert.Equal("application/json", _server.LastAccept);
            using (var stream = await _http.GetAsyncStream(_server.Url + "text"))
                Assert.Equal("hello", new StreamReader(stream).ReadToEnd());
        }

        [Fact]
        public async Task Download_ReportsProgressAndWritesContent()
        {
            var destination = new MemoryStream();
            long done = 0;
            long? total = null;
            // The callback asserts that the reported count strictly increases between calls, and
            // it keeps the last count and the reported total.
            await _http.DownloadAsync(_server.Url + "big", destination, (read, length) => { Assert.True(read > done); done = read; total = length; });
            // The total is 300000 because the server sets Content-Length.
            Assert.Equal((300000L, (long?)300000), (done, total));
            Assert.Equal(LocalServer.Big, destination.ToArray());
        }

        [Fact]
        public async Task Post_SyncWithAfterActionAndAsync()
        {
            string seen = null;
            // The third argument receives the HttpResponseMessage, so the echoed body can be read
            // there.
            _http.Post(_server.Url + "echo", new StringContent("one"), r => seen = r.Content.ReadAsStringAsync().Result);
            Assert.Equal("got one", seen);
            Assert.Equal("got two", await _http.PostAsync(_server.Url + "echo", new StringContent("two")));
        }

        [Fact]
        public async Task ErrorStatus_Throws()
        {
            // The synchronous Get carries the status code on the exception; the unknown /fail path
            // gives 500.
            Assert.Equal(HttpStatusCode.InternalServerError, Assert.Throws<HttpRequestException>(() => _http.Get(_server.Url + "fail")).StatusCode);
            await Assert.ThrowsAsync<HttpRequestException>(() => _http.GetAsync(_server.Url + "fail"));
            await Assert.ThrowsAsync<HttpRequestException>(() => _http.GetAsyncStream(_server.Url + "fail"));
            await Assert.ThrowsAsync<HttpRequestException>(() => _http.DownloadAsync(_server.Url + "fail", new MemoryStream(), (a, b) => { }));
            Assert.Throws<HttpRequestException>(() => _http.Post(_server.Url + "fail", new StringContent("x")));
            await Assert.ThrowsAsync<HttpRequestException>(() => _http.PostAsync(_server.Url + "fail", new StringContent("x")));
        }

        [Fact]
        public void GetIp_AndClientIp_ComeFromTheSetAddress()
        {
            try
            {
                Environment.SetEnvironmentVariable("ERP_CHECK_IP_ADDRESS", _server.Url + "ip");
                // The server answers with the address in quotes, and GetIp returns it without
                // them.
                Assert.Equal("127.0.0.1", _http.GetIp());
                Assert.Equal("127.0.0.1", new ActivationRequestBodyDto().ClientIp);

                // With a free port and nothing listening, the lookup fails and ClientIp then holds
                // the text null.
                Environment.SetEnvironmentVariable("ERP_CHECK_IP_ADDRESS", $"http://127.0.0.1:{LocalServer.FreePort()}/ip");
                Assert.Equal("null", new ActivationRequestBodyDto().ClientIp);
            }
            finally
            {
                // Cleared in finally so that the setting does not outlive this test in the
                // process.
                Environment.SetEnvironmentVariable("ERP_CHECK_IP_ADDRESS", null);
            }
        }
    }
}

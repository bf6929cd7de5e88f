/*
 * Wraps one shared HttpClient with a five-minute timeout to offer GET, POST, streamed download and
 * public IP lookup. The synchronous methods block on the client's async calls through Result,
 * while the async ones await them. Each request checks EnsureSuccessStatusCode before reading the
 * body, so a non-success status throws instead of returning content.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Utilities
{
    public interface IHttpService : IDisposable
    {
        string Get(string url);
        Task<string> GetAsync(string url, string header = "");
        Task<Stream> GetAsyncStream(string url);
        string GetIp();
        void Post(string url, StringContent content, Action<HttpResponseMessage> afterAction = null);
        Task<string> PostAsync(string url, StringContent content);
    }

    public class HttpService : IHttpService
    {
        private const string CheckIpAddress = "https://ipcheck.example/ip";
        private const int DownloadBufferSize = 81920; // Оптимальный размер буфера
        
        private readonly HttpClient _httpClient;
        private static HttpService _default;

        /// <summary>
        /// The constructor is private, so this property is the only way to get an instance. It
        /// builds one on first read and returns that same instance afterwards.
        /// </summary>
        public static HttpService Default => _default ?? (_default = new HttpService());

        /// <summary>
        /// ctor
        /// </summary>
        private HttpService()
        {
            // This timeout covers every request on the client, and DownloadAsync reuses the value
            // for its own token.
            _httpClient = new HttpClient
            {
                Timeout = TimeSpan.FromMinutes(5)
            };
        }

        /// <summary>
        /// Синхронный GET запрос
        /// </summary>
        public string Get(string url)
        {
            // Result blocks the calling thread, and a failure arrives wrapped in an
            // AggregateException.
            var response = _httpClient.GetAsync(url).Result;
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// Асинхронный GET запрос
        /// </summary>
        public async Task<string> GetAsync(string url, string header = "")
        {
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            // The header is treated as a media type for Accept. A null or empty header adds
            // nothing.
            if (!string.IsNullOrEmpty(header))
                request.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue(header));

            var response = await _httpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
            
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<Stream> GetAsyncStream(string url)
        {
            var response = await _httpClient.GetAsync(url);
            response.EnsureSuccessStatusCode();

            // The caller owns the returned stream, because the response is not disposed here.
            return await response.Content.ReadAsStreamAsync();
        }

        /// <summary>
        /// Асинхронная загрузка с высокой производительностью
        /// </summary>
        public async Task DownloadAsync(string url, Stream destination, Action<long, long?> reportProgress)
        {
            // With ResponseHeadersRead the client timeout stops at the headers, so this source
            // limits the whole body copy to the same span.
            using (var timeout = new CancellationTokenSource(_httpClient.Timeout))
            using (var response = await _httpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, timeout.Token))
            {
                response.EnsureSuccessStatusCode();
                var contentLength = response.Content.Headers.ContentLength;
                // Disposing the response when the token fires ends a pending read that does not
                // observe the token itself.
                using (timeout.Token.Register(response.Dispose))
                using (var responseStream = await response.Content.ReadAsStreamAsync())
                {
                    var buffer = new byte[DownloadBufferSize];
                    long totalBytesRead = 0;
                    int bytesRead;

                    // Each pass reports the running total. For a 200,000-byte body, totals grow by
                    // at most 81,920 per read until they reach 200,000. contentLength is null when
                    // the header is absent.
                    while ((bytesRead = await responseStream.ReadAsync(buffer, 0, buffer.Length, timeout.Token)) > 0)
                    {
                        await destination.WriteAsync(buffer, 0, bytesRead, timeout.Token);
                        totalBytesRead += bytesRead;
                        reportProgress(totalBytesRead, contentLength);
                    }

                    // If the timeout disposed the stream, the read may return 0. This line turns
                    // that early end into OperationCanceledException instead of a silently
                    // truncated download.
                    timeout.Token.ThrowIfCancellationRequested();
                }
            }
        }

        /// <summary>
        /// Получение IP
        /// The ERP_CHECK_IP_ADDRESS environment variable, when set, replaces CheckIpAddress.
        /// </summary>
        public string GetIp() => _httpClient.GetStringAsync(Environment.GetEnvironmentVariable("ERP_CHECK_IP_ADDRESS") ?? CheckIpAddress).Result.Trim('"');

        /// <summary>
        /// Синхронный POST
        /// </summary>
        public void Post(string url, StringContent content, Action<HttpResponseMessage> afterAction = null)
        {
            var response = _httpClient.PostAsync(url, content).Result;
            response.EnsureSuccessStatusCode();
            // The callback receives the response only after the status check passes, and the
            // response is not disposed here.
            afterAction?.Invoke(response);
        }

        /// <summary>
        /// Асинхронный POST
        /// </summary>
        public async Task<string> PostAsync(string url, StringContent content)
        {
            var response = await _httpClient.PostAsync(url, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose() => _httpClient.Dispose();
    }
}

/*
 * Sends the app's HTTP requests through one static HttpClient that all instances share. Each call
 * gets its own cancellation token, built from the timeout; the overloads without a timeout use an
 * infinite one. GET failures and timeouts propagate as exceptions. POST failures instead come back
 * as an UploadResult.
 */
using Shared.NativeInterfaces;
using Shared.Services;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RalneRa.Services
{
    /// <summary>
    /// HTTP over one shared HttpClient; a POST that fails or times out answers Failed.
    /// </summary>
    class HttpRequester : IHttpRequester
    {
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Timeout.InfiniteTimeSpan gives a token source that never cancels by itself.
        /// </summary>
        public Task<string> GetStringAsync(Uri uri) => GetStringAsync(uri, Timeout.InfiniteTimeSpan);

        public async Task<string> GetStringAsync(Uri uri, TimeSpan timeout)
        {
            using (var cancellation = new CancellationTokenSource(timeout))
            {
                // A timeout cancels the token and the resulting OperationCanceledException reaches
                // the caller.
                return await client.GetStringAsync(uri, cancellation.Token);
            }
        }

        public Task<UsageTracker.UploadResult> PostAsync(Uri uri, string json) => PostAsync(uri, json, Timeout.InfiniteTimeSpan);

        public Task<UsageTracker.UploadResult> PostAsync(Uri uri, string json, TimeSpan timeout) =>
            Post(uri, new StringContent(json, Encoding.UTF8, "application/json"), timeout);

        /// <summary>
        /// Byte uploads have no timeout.
        /// </summary>
        public Task<UsageTracker.UploadResult> PostAsync(Uri uri, byte[] bytes) => Post(uri, new ByteArrayContent(bytes), Timeout.InfiniteTimeSpan);

        async Task<UsageTracker.UploadResult> Post(Uri uri, HttpContent content, TimeSpan timeout)
        {
            try
            {
                using (var cancellation = new CancellationTokenSource(timeout))
                {
                    var response = await client.PostAsync(uri, content, cancellation.Token);
                    // Non-success status codes answer Failed.
                    return response.IsSuccessStatusCode ? UsageTracker.UploadResult.Succeeded : UsageTracker.UploadResult.Failed;
                }
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is OperationCanceledException)
            {
                // Network errors and timeouts become Failed; any other exception still propagates.
                return UsageTracker.UploadResult.Failed;
            }
        }
    }
}

/*
 * HTTP contract: GET returns the body as a string, and POST sends JSON or raw bytes and reports a
 * UsageTracker.UploadResult, with an optional timeout on some overloads.
 */
using System;
using System.Threading.Tasks;
using Shared.Services;

namespace Shared.NativeInterfaces
{
    public interface IHttpRequester
    {
        Task<string> GetStringAsync(Uri uri);
        Task<string> GetStringAsync(Uri uri, TimeSpan timeout);
        Task<UsageTracker.UploadResult> PostAsync(Uri uri, string json);
        Task<UsageTracker.UploadResult> PostAsync(Uri uri, string json, TimeSpan timeout);
        Task<UsageTracker.UploadResult> PostAsync(Uri uri, byte[] bytes);
    }
}

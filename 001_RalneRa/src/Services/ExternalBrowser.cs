/*
 * Opens a URL by starting a view intent for it through the activity handler.
 */
using Android.Content;
using Android.Net;
using Shared.NativeInterfaces;

namespace RalneRa.Services
{
    class ExternalBrowser : IExternalBrowser
    {
        public void OpenUrl(string url)
        {
            Uri uri = Uri.Parse(url);
            ActivityHandler.StartActivity(new Intent(Intent.ActionView, uri));
        }
    }
}

using Android.App;
using Android.Content;
using Shared.NativeInterfaces;
using System.IO;

namespace RalneRa.Services
{
    /// <summary>
    /// Shares through Android's chooser over a send intent.
    /// </summary>
    class ShareAdapter : IShareAdapter
    {
        public void ShareText(string title, string text)
        {
            Intent send = new Intent(Intent.ActionSend);
            send.SetType("text/plain");
            send.PutExtra(Intent.ExtraText, text);
            ActivityHandler.StartActivity(Intent.CreateChooser(send, title));
        }

        /// <summary>
        /// The image is copied from the assets to the external files folder, where the receiving
        /// app can read it.
        /// </summary>
        public void ShareApp(string PopupTitle, string messageTitle, string messageText, string imagePath)
        {
            string imageFile = Path.Combine(Application.Context.GetExternalFilesDir(null).AbsolutePath, Path.GetFileName(imagePath));
            using (Stream asset = Application.Context.Assets.Open(imagePath))
            using (FileStream file = File.Create(imageFile))
            {
                asset.CopyTo(file);
            }

            Intent send = new Intent(Intent.ActionSend);
            send.SetType("image/png");
            send.PutExtra(Intent.ExtraSubject, messageTitle);
            send.PutExtra(Intent.ExtraText, messageText);
            send.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(imageFile)));
            ActivityHandler.StartActivity(Intent.CreateChooser(send, PopupTitle));
        }
    }
}

/*
 * Opens the platform share sheet for plain text or an app recommendation with an image.
 */
namespace Shared.NativeInterfaces
{
    public interface IShareAdapter
    {
        void ShareText(string title, string text);
        void ShareApp(string PopupTitle, string messageTitle, string messageText, string imagePath);
    }
}

/*
 * Opens a URL outside the app in an external browser.
 */
namespace Shared.NativeInterfaces
{
    public interface IExternalBrowser
    {
        void OpenUrl(string url);
    }
}

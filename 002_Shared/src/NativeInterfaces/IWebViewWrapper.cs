/*
 * Runs a JavaScript string inside the wrapped web view.
 */
namespace Shared.NativeInterfaces
{
    public interface IWebViewWrapper
    {
        void EvalJavaScript(string script);
    }
}

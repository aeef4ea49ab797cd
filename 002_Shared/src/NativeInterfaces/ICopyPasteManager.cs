/*
 * Clipboard access, plus a callback that reports when the paste-enabled state changes.
 */
using System;

namespace Shared.NativeInterfaces
{
    public interface ICopyPasteManager
    {
        void RegisterChangeEvent(Action<bool> changePasteEnabledState);
        void CopyToClipboard(string text);
        string PasteFromClipboard();
    }
}

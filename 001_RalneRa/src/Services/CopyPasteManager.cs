/*
 * Wraps the Android clipboard as plain text copy and paste, and reports through a registered
 * callback whether the clipboard holds text. The callback is stored in RegisterChangeEvent, which
 * is also the only place the change handler is attached.
 */
using Android.Content;
using Shared.NativeInterfaces;
using System;

namespace RalneRa.Services
{
    class CopyPasteManager : ICopyPasteManager
    {
        Action<bool> changePasteEnabledState;

        public void RegisterChangeEvent(Action<bool> changePasteEnabledState)
        {
            this.changePasteEnabledState = changePasteEnabledState;

            ClipboardManager manager = GetClipboardManager();
            // The handler is removed first, so registering twice still sends every change once.
            manager.PrimaryClipChanged -= OnPrimaryClipChanged;
            manager.PrimaryClipChanged += OnPrimaryClipChanged;
            // Fires once at once, so the caller learns the current paste state without waiting for
            // a change.
            OnPrimaryClipChanged(null, EventArgs.Empty);
        }

        public void CopyToClipboard(string text)
        {
            ClipboardManager clipboard = GetClipboardManager();
            ClipData clip = ClipData.NewPlainText("CODE script", text);
            clipboard.PrimaryClip = clip;
        }

        public string PasteFromClipboard()
        {
            ClipboardManager clipboard = GetClipboardManager();
            // Gives an empty string, not null, when the clipboard holds no text.
            return clipboard.HasText ? clipboard.Text : string.Empty;
        }

        ClipboardManager GetClipboardManager()
        {
            // Looked up on every call through the main activity, so that activity must exist
            // first.
            return (ClipboardManager)ActivityHandler.MainActivity.ApplicationContext.GetSystemService(Android.Content.Context.ClipboardService);
        }

        void OnPrimaryClipChanged(object sender, EventArgs e)
        {
            ClipboardManager manager = GetClipboardManager();
            changePasteEnabledState.Invoke(manager.HasText);
        }
    }
}

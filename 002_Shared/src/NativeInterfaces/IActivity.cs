/*
 * Host activity contract: reload the web view, close the app, and raise create, pause and resume
 * lifecycle events.
 */
using System;

namespace Shared.NativeInterfaces
{
    public interface IActivity
    {
        void ReloadWebview(bool fromLocalUpdate = false);
        void CloseApplication();
        
        event Action OnCreateEvent;
        event Action OnPauseEvent;
        event Action OnResumeEvent;
    }
}

/*
 * Serves environment bridge calls: clipboard, login and logout, page reload, storage wipe, local
 * web-app update and quitting. Clipboard and login work goes to the services taken from
 * NativeServices. Page-side effects go through the evalJavaScript callback or the carrier-app
 * bridge. Each handled command gets a response after its work completes, except RequestLogin,
 * which hands respondMethod to the login manager. Quit returns before the app actually closes.
 */
using System;
using System.Threading.Tasks;
using Shared.NativeInterfaces;
using Shared.Services;
using Shared.Services.Models;

namespace Shared.Bridge.MethodGroups
{
    internal class EnvironmentMethods : MethodGroup
    {
        /// <summary>
        /// Runs script text in the page; SetPasteEnabledState uses it to push clipboard state
        /// changes to the page.
        /// </summary>
        readonly Action<string> evalJavaScript;
        /// <summary>
        /// Taken from services once in the constructor, so later changes to
        /// services.CopyPasteManager are not seen here.
        /// </summary>
        private readonly ICopyPasteManager copyPasteManager;
        /// <summary>
        /// Quit uses it to upload the current session part before closing.
        /// </summary>
        private readonly UsageTracker usageTracker;

        public EnvironmentMethods(NativeServices services, UsageTracker usageTracker, Action<string> evalJavaScript) : base(services)
        {
            this.usageTracker = usageTracker;
            this.evalJavaScript = evalJavaScript;
            this.copyPasteManager = services.CopyPasteManager;
        }

        /// <summary>
        /// Pushes paste-enabled changes to the page through SetPasteEnabledState; calling it again
        /// replaces the handler.
        /// </summary>
        public void InitPasteEnabledStateOnStartup()
        {
            copyPasteManager.RegisterChangeEvent(SetPasteEnabledState);
        }

        public void CopyToClipboard(string text)
        {
            this.copyPasteManager.CopyToClipboard(text);
        }
        
        public string PasteFromClipboard()
        {
            return this.copyPasteManager.PasteFromClipboard();
        }

        public async Task<LoginResult> TrySilentLogin()
        {
            return await nativeServices.LoginManager.TrySilentLogin();
        }
        
        public async Task RequestLogin(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            // The login manager receives respondMethod and answers the command itself, so no
            // response is sent here.
            await nativeServices.LoginManager.LogIn(callCommand, respondMethod);
        }

        public async Task RequestLogout()
        {
            await nativeServices.LoginManager.LogOut();
        }
        
        public void ReloadPage()
        {
            nativeServices.MainActivity.ReloadWebview();
        }
        
        public void ResetFilesystem()
        {
            // External storage is wiped first; if that call throws, internal storage is left
            // untouched.
            nativeServices.Filesystem.DeleteEveryFileInStorage(StorageType.External);
            nativeServices.Filesystem.DeleteEveryFileInStorage(StorageType.Internal);
        }
        
        public async Task UpdateWebAppFromLocalNetwork()
        {
            await nativeServices.Updater.UpdateWebAppFromLocalNetwork();
        }

        /// <summary>
        /// Starts two independent closers: a four-second timer and the session upload's completion
        /// callback. Whichever finishes first closes the application, so a slow or stuck upload
        /// cannot keep the app open past the timer.
        /// </summary>
        public void Quit()
        {
            Task.Run(() =>
            {
                nativeServices.Threading.Sleep(TimeSpan.FromSeconds(4));
                nativeServices.MainActivity.CloseApplication();
            });

            Task.Run(() =>
            {
                usageTracker.UploadSessionPart(() => 
                {
                    nativeServices.MainActivity.CloseApplication();
                });
            });
            
            // Set app to sleep
            nativeServices.Bridge.CallCarrierAppFunction("onPause()");
        }
        
        public override async Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            if (callCommand.MethodGroupName != GetType().Name)
                return;

            switch (callCommand.MethodName)
            {
                case nameof(CopyToClipboard):
                    CopyToClipboard(callCommand.Parameters["text"]);
                    respondMethod(callCommand, null);
                    break;
                case nameof(PasteFromClipboard):
                    respondMethod(callCommand, this.PasteFromClipboard());
                    break;
                case nameof(InitPasteEnabledStateOnStartup):
                    InitPasteEnabledStateOnStartup();
                    respondMethod(callCommand, null);
                    break;
                case nameof(TrySilentLogin):
                    LoginResult result = await this.TrySilentLogin();
                    respondMethod(callCommand, result);
                    break;
                case nameof(RequestLogin):
                    // There is no respondMethod call after this; the response comes from
                    // ILoginManager.LogIn.
                    await RequestLogin(callCommand, respondMethod);
                    break;
                case nameof(RequestLogout):
                    await RequestLogout();
                    respondMethod(callCommand, null);
                    break;
                case nameof(ReloadPage):
                    ReloadPage();
                    respondMethod(callCommand, null);
                    break;
                case nameof(ResetFilesystem):
                    ResetFilesystem();
                    respondMethod(callCommand, null);
                    break;
                case nameof(UpdateWebAppFromLocalNetwork):
                    await UpdateWebAppFromLocalNetwork();
                    respondMethod(callCommand, null);
                    break;
                case nameof(Quit):
                    // The response is sent as soon as Quit returns, before the app closes.
                    Quit();
                    respondMethod(callCommand, null);
                    break;                
            }
        }

        /// <summary>
        /// bool.ToString gives "True" or "False", and lowercasing turns it into a JavaScript
        /// literal; for example, true produces window.carrierApp.setPasteEnabledState(true);.
        /// </summary>
        private void SetPasteEnabledState(bool enabled)
        {
            this.evalJavaScript("window.carrierApp.setPasteEnabledState(" + enabled.ToString().ToLower() + ");");
        }
    }
}

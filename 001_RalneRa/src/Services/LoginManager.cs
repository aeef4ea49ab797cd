/*
 * Passes login and logout to the main activity. An interactive login stores the page's call and
 * its responder. When FinishLoginProcess gets the result, that responder is cleared before it is
 * invoked, so a second result answers nothing, and a result with no login pending is dropped.
 */
using Shared.Bridge;
using Shared.NativeInterfaces;
using Shared.Services.Models;
using System;
using System.Threading.Tasks;

namespace RalneRa.Services
{
    /// <summary>
    /// Signs in through MainActivity; a login keeps the page's call waiting until the sign-in
    /// screen's result reaches FinishLoginProcess.
    /// </summary>
    class LoginManager : ILoginManager
    {
        CallCommand waitingCall;
        Action<CallCommand, object> respondToWaitingCall;

        public Task<LoginResult> TrySilentLogin()
        {
            return ActivityHandler.MainActivity.TrySilentLogin();
        }

        public async Task LogIn(CallCommand callCommand, Action<CallCommand, object> respondMethod)
        {
            waitingCall = callCommand;
            respondToWaitingCall = respondMethod;
            await ActivityHandler.MainActivity.Login();
        }

        public void FinishLoginProcess(LoginResult loginResult)
        {
            // Clearing the responder before invoking it means a repeated or reentrant finish can't
            // answer the same call twice.
            var respond = respondToWaitingCall;
            respondToWaitingCall = null;
            respond?.Invoke(waitingCall, loginResult);
        }

        public Task LogOut()
        {
            return ActivityHandler.MainActivity.Logout();
        }
    }
}

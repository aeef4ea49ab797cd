/*
 * Login contract. LogIn receives the bridge command and respondMethod so that it can answer the
 * command itself, which EnvironmentMethods relies on.
 */
using System;
using System.Threading.Tasks;
using Shared.Bridge;
using Shared.Services.Models;

namespace Shared.NativeInterfaces
{
    public interface ILoginManager
    {
        Task<LoginResult> TrySilentLogin();

        Task LogIn(CallCommand callCommand, Action<CallCommand, object> respondMethod);

        void FinishLoginProcess(LoginResult loginResult);

        Task LogOut();
    }
}

// Stand-in for Google Play services' sign-in API. A silent sign-in succeeds only for the account
// signed in before, until sign-out.
using System.Threading.Tasks;
using Android.Content;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api
{
    public static class Auth
    {
        public static readonly Common.Apis.Api GOOGLE_SIGN_IN_API = new Common.Apis.Api("Auth.GOOGLE_SIGN_IN_API");

        public static readonly GoogleSignInApi GoogleSignInApi = new GoogleSignInApi();
    }

    public class GoogleSignInApi
    {
        private const int SignInRequired = 4;

        private GoogleSignInAccount signedIn;

        /// <summary>
        /// The client is ignored.
        /// </summary>
        public Intent GetSignInIntent(GoogleApiClient client)
        {
            return new Intent(GoogleSignInScreen.Action);
        }

        /// <summary>
        /// Reads the sign-in screen's answer; a successful one signs the account in.
        /// </summary>
        public GoogleSignInResult GetSignInResultFromIntent(Intent data)
        {
            var email = data?.GetStringExtra(GoogleSignInScreen.ExtraEmail);
            if (email == null)
            {
                var statusCode = data?.GetIntExtra(GoogleSignInScreen.ExtraStatusCode, GoogleSignInScreen.SignInCancelled) ?? GoogleSignInScreen.SignInCancelled;
                return new GoogleSignInResult(null, new Statuses(statusCode, "Sign-in was cancelled"));
            }
            signedIn = new GoogleSignInAccount(email);
            return new GoogleSignInResult(signedIn, new Statuses(0, null));
        }

        public Task<IResult> SilentSignIn(GoogleApiClient client)
        {
            // The signed-in account lives only in this object, so each new run of the host starts
            // signed out, unlike Google Play services, which remembers it.
            var status = signedIn == null ? new Statuses(SignInRequired, "Sign-in required") : new Statuses(0, null);
            return Task.FromResult<IResult>(new GoogleSignInResult(signedIn, status));
        }

        public Task<Statuses> SignOut(GoogleApiClient client)
        {
            signedIn = null;
            return Task.FromResult(new Statuses(0, null));
        }
    }
}

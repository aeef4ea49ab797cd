// Stand-in for Google Play services sign-in: the options and the account, and the sign-in screen
// that the host shows. It answers with the account that the person running the host has chosen,
// and cancels when none was chosen.
using System;
using System.Security.Cryptography;
using System.Text;
using Android.App;
using Android.Content;
using Android.Gms.Common.Apis;

namespace Android.Gms.Auth.Api.SignIn
{
    public class GoogleSignInOptions
    {
        public static readonly GoogleSignInOptions DefaultSignIn = new GoogleSignInOptions();

        public string IdTokenClientId { get; private set; }
        public bool EmailRequested { get; private set; }

        public class Builder
        {
            private readonly GoogleSignInOptions options = new GoogleSignInOptions();

            public Builder(GoogleSignInOptions options)
            {
            }

            public Builder RequestIdToken(string serverClientId)
            {
                options.IdTokenClientId = serverClientId;
                return this;
            }

            public Builder RequestEmail()
            {
                options.EmailRequested = true;
                return this;
            }

            public GoogleSignInOptions Build()
            {
                return options;
            }
        }
    }

    public class GoogleSignInAccount
    {
        /// <summary>
        /// The same e-mail address always gives the same id.
        /// </summary>
        internal GoogleSignInAccount(string email)
        {
            Email = email;
            DisplayName = email.Split('@')[0];
            var hash = SHA256.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()));
            Id = BitConverter.ToUInt64(hash, 0).ToString();
        }

        public string Id { get; private set; }
        public string DisplayName { get; private set; }
        public string Email { get; private set; }
        public Android.Net.Uri PhotoUrl => null;
    }

    public class GoogleSignInResult : IResult
    {
        internal GoogleSignInResult(GoogleSignInAccount account, Statuses status)
        {
            SignInAccount = account;
            Status = status;
        }

        public bool IsSuccess => Status.IsSuccess;
        public GoogleSignInAccount SignInAccount { get; private set; }
        public Statuses Status { get; private set; }
    }

    /// <summary>
    /// The screen that the host shows for Auth.GoogleSignInApi.GetSignInIntent.
    /// </summary>
    public static class GoogleSignInScreen
    {
        public const string Action = "com.google.android.gms.auth.GOOGLE_SIGN_IN";
        internal const string ExtraEmail = "email";
        internal const string ExtraStatusCode = "statusCode";
        internal const int SignInCancelled = 12501;

        private static string chosenEmail;

        /// <summary>
        /// The account that the screen answers with; null or empty leaves none chosen.
        /// </summary>
        public static void ChooseAccount(string email)
        {
            chosenEmail = string.IsNullOrWhiteSpace(email) ? null : email.Trim();
            Console.WriteLine(chosenEmail == null ? "sign-in: no account chosen" : "sign-in: account chosen: " + chosenEmail);
        }

        public static Tuple<Result, Intent> Answer(Intent intent)
        {
            var data = new Intent(Action);
            if (chosenEmail == null)
            {
                Console.WriteLine("sign-in screen: cancelled");
                return Tuple.Create(Result.Canceled, data.PutExtra(ExtraStatusCode, SignInCancelled));
            }
            Console.WriteLine("sign-in screen: signed in as " + chosenEmail);
            return Tuple.Create(Result.Ok, data.PutExtra(ExtraEmail, chosenEmail));
        }
    }
}

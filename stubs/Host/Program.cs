// Stand-in for Android starting the app (the README's start): launches the app's MainLauncher
// activity in the host stand-in, with Google's sign-in screen, and reads typed lines: method-call
// URLs, back, pause, resume, and "account <e-mail>" to choose the account the sign-in screen
// answers with. The setting RALNERA_DATA names the folder of the app's storage.
using System;
using System.IO;
using System.Reflection;
using Android.App;
using Android.Gms.Auth.Api.SignIn;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            Run(Console.In, Environment.GetEnvironmentVariable("RALNERA_DATA") ?? "ralnera-data");
        }

        public static void Run(TextReader input, string dataPath)
        {
            var host = new AndroidHost(dataPath);
            host.ResultScreens[GoogleSignInScreen.Action] = GoogleSignInScreen.Answer;
            host.Commands["account"] = GoogleSignInScreen.ChooseAccount;
            host.Run(Assembly.Load("RalneRa"), input);
        }
    }
}

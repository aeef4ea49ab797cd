/*
 * Hosts the app's UI as an Android activity that shows a local HTML page in a WebView and connects
 * it to native code. OnCreate builds the dependency container, resolves the logger, analytics,
 * usage tracker and login manager, wires the bridge to the WebView and starts the Google Sign-In
 * client. Lifecycle callbacks forward pause, resume and the back key to the page through the
 * bridge, and also raise C# events for other services. Sign-in runs either interactively through
 * OnActivityResult or silently through TrySilentLogin, and both paths turn the account into a
 * LoginResult.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Shared.Exceptions;
using Shared.Bridge;
using RalneRa.WebNativeBridge;
using Shared.NativeInterfaces;
using Android.Content.PM;
using Android.Graphics;
using System.Threading.Tasks;
using Autofac;
using Android.Gms.Auth.Api.SignIn;
using Android.Gms.Common.Apis;
using Android.Gms.Auth.Api;
using Plugin.InAppBilling;
using System.IO;
using System.Collections.Generic;
using Shared.Services;
using Shared.Services.Models;
using Newtonsoft.Json;
using System.Runtime.InteropServices;

namespace RalneRa
{
    /// <summary>
    /// The orientation and screen size ConfigChanges stop a rotation from recreating the activity,
    /// so OnCreate, the container and the loaded page are not rebuilt when the device turns.
    /// </summary>
    [Activity(Label = "Code Miner", MainLauncher = true, Icon = "@drawable/ic_launcher", Theme = "@style/MyTheme", Name = "com.ralnera.mining.MainActivity", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : Activity, IActivity
	{
		readonly int permissionRequestCode = 214748364;
        /// <summary>
        /// OnActivityResult matches this value to tell the sign-in result apart from other results
        /// such as billing.
        /// </summary>
        readonly int loginRequestCode = 1;


        WebView webView;
        ILogger log;
        IAnalytics analytics;
        ILoginManager loginManager;
		IAssetReader assetReader;
        UsageTracker usageTracker;
        Bridge bridge;
        GoogleSignInOptions gso;
		GoogleApiClient googleApiClient;


		public IContainer Container { get; set; }

        public event Action OnCreateEvent;
        public event Action OnPauseEvent;
        public event Action OnResumeEvent;

		protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Container = DependencyBuilder.BuildContainer(this);

            // This is resolved before the handlers below are attached, because both handlers write
            // through log.
            log = Container.Resolve<ILogger>();

            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
			System.Threading.Tasks.TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;


            analytics = Container.Resolve<IAnalytics>();
            // Makes this instance reachable through ActivityHandler for code that has no activity
            // reference.
            ActivityHandler.SetMainActivity(this);

            assetReader = Container.Resolve<IAssetReader>();

            usageTracker = Container.Resolve<UsageTracker>();

            CreateWebViewDisplay();

            loginManager = Container.Resolve<ILoginManager>();

            // Configure sign-in to request the user's ID, email address, and basic
            // profile. ID and basic profile are included in DEFAULT_SIGN_IN.
            gso = new GoogleSignInOptions.Builder(GoogleSignInOptions.DefaultSignIn)
                .RequestIdToken("YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com")
                .RequestEmail()
                .Build();

            // Build a GoogleApiClient with access to the Google Sign-In API and the
            // options specified by gso.
            googleApiClient = new GoogleApiClient.Builder(this)
                .AddApi(Auth.GOOGLE_SIGN_IN_API, gso)
                .Build();
            googleApiClient.Connect();


            // The event is raised only after the container, web view and sign-in client are set
            // up, so handlers can use them.
            OnCreateEvent?.Invoke();

            analytics.TrackEvent("Start App");
        }

		void TaskScheduler_UnobservedTaskException(object sender, System.Threading.Tasks.UnobservedTaskExceptionEventArgs e)
		{
			// Wrapping the exception with the handler's name tells the two global sources apart in
			// the log.
			var exception = new AppException("TaskScheduler_UnobservedTaskException", e.Exception);
			log.Error(exception);
		}

		void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// ExceptionObject is not always an Exception; in that case the as cast passes null as
			// the inner exception.
			var exception = new AppException("CurrentDomain_UnhandledException", e.ExceptionObject as Exception);
			log.Error(exception);
		}


        void CreateWebViewDisplay()
        {
            SetContentView(Resource.Layout.Main);
            webView = FindViewById<WebView>(Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.DomStorageEnabled = true;

            webView.SetBackgroundColor(Color.ParseColor("#2a2826"));
            webView.SetOnLongClickListener(new LongClickDisabler());
            webView.LongClickable = false;

            WebSettings settings = webView.Settings;
            settings.AllowFileAccessFromFileURLs = false;
            settings.AllowUniversalAccessFromFileURLs = false;
            settings.MediaPlaybackRequiresUserGesture = false;

            try
            {
                settings.ForceDark = ForceDarkMode.Off;

            }
            catch (Exception ex)
            {
                //not supported. do nothing
            }

            // The bridge gets its wrapper before the client is attached and the page loads, so
            // calls from the page find a WebView to talk to.
            bridge = Container.Resolve<Bridge>();
            bridge.WebViewWrapper = new WebNativeBridge.WebViewWrapper(webView);

            var webViewClient = new HybridWebViewClient(bridge);
            webView.SetWebViewClient(webViewClient);
            string file = assetReader.ReadAssetFile("content/index.html");
            webView.LoadDataWithBaseURL("file:///android_asset/content/", file, "text/html", "UTF-8", null);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Every result goes to the billing plugin first, whatever its request code; only the
            // login code is handled further here.
            InAppBillingImplementation.HandleActivityResult(requestCode, resultCode, data);

            if (requestCode == loginRequestCode)
            {
                log.Info("Login request started");
                var result = Auth.GoogleSignInApi.GetSignInResultFromIntent(data);
                if (result.IsSuccess)
                {
                    var signInAccount = result.SignInAccount;

                    log.Info("SignInResult is Success with account: " + signInAccount.Email);

                    LoginResult loginResult = new LoginResult
                    {
                        Success = true,
                        Id = signInAccount.Id,
                        Name = signInAccount.DisplayName,
                        Email = signInAccount.Email,
                        ImageUrl = signInAccount.PhotoUrl != null ? signInAccount.PhotoUrl.Scheme + ":" + signInAccount.PhotoUrl.EncodedSchemeSpecificPart : null
                    };

                    analytics.TrackEvent("Log In Sussessful");

                    // Completes the login flow in the login manager; the failure branch below does
                    // the same with Success false, so the flow ends either way.
                    loginManager.FinishLoginProcess(loginResult);
                }
                else
                {
                    log.Info($"SignInResult Failed: {result.Status.StatusCode}|{result.Status.StatusMessage}");
                    log.Info(JsonConvert.SerializeObject(result));

                    analytics.TrackEvent("Log In Failed", new Dictionary<string, string>() { { "StatusCode", result.Status.StatusCode.ToString() }, { "StatusMessage", result.Status.StatusMessage } });
                    loginManager.FinishLoginProcess(new LoginResult { Success = false });
                }
            }
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            // Returning true consumes the back key even when bridge is null, so the activity never
            // closes on back by default and the page decides what back does.
            if (keyCode == KeyEvent.KeyCodeFromString("KEYCODE_BACK"))
            {
                bridge?.CallCarrierAppFunction("backButtonPressed()");
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }


        protected override void OnPause()
        {
            if (webView != null)
                webView.OnPause();

            base.OnPause();

            // bridge is set only once CreateWebViewDisplay has run, so this check skips the page
            // calls before then.
            if (bridge != null)
            {
                // The session upload runs on the thread pool so that the pause callback is not
                // held up by it.
                Task.Run(() =>
                {
                    usageTracker.UploadSessionPart(null);
                });
                bridge.CallCarrierAppFunction("onPause()");
            }

            OnPauseEvent?.Invoke();

        }

		protected override void OnResume()
		{
            base.OnResume();
            if (webView != null)
                webView.OnResume();
            if (bridge != null)
                bridge.CallCarrierAppFunction("onResume()");

			OnResumeEvent?.Invoke();

            // This runs on every resume, whether or not bridge is set.
            usageTracker.TryUploadFilesIfAny();

		}

        protected override void OnDestroy()
        {
            // Static events keep a reference to this activity; removing the handlers lets a
            // destroyed activity be collected and stop logging.
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            System.Threading.Tasks.TaskScheduler.UnobservedTaskException -= TaskScheduler_UnobservedTaskException;
            googleApiClient?.Disconnect();

            base.OnDestroy();
        }

        /// <summary>
        /// Returns a successful LoginResult only when silent sign-in succeeds with an account;
        /// otherwise it returns a new LoginResult with nothing set.
        /// </summary>
        public async Task<LoginResult> TrySilentLogin()
        {
            var result = await Auth.GoogleSignInApi.SilentSignIn(googleApiClient);
            if (result is GoogleSignInResult signInResult && signInResult.IsSuccess)
            {
                if (signInResult.SignInAccount != null)
                {
                    analytics.TrackEvent("Silent Log In");
                    var signInAccount = signInResult.SignInAccount;
                    return new LoginResult
                    {
                        Success = true,
                        Id = signInAccount.Id,
                        Name = signInAccount.DisplayName,
                        Email = signInAccount.Email,
                        ImageUrl = signInAccount.PhotoUrl != null ? signInAccount.PhotoUrl.Scheme + ":" + signInAccount.PhotoUrl.EncodedSchemeSpecificPart : null
                    };
                }
            }
            return new LoginResult();
        }

        public async Task Login()
        {
            analytics.TrackEvent("Show Log In Activity");
            Intent signInIntent = Auth.GoogleSignInApi.GetSignInIntent(googleApiClient);
            // The task completes once the intent starts, not when the user signs in; the outcome
            // arrives later in OnActivityResult under loginRequestCode.
            StartActivityForResult(signInIntent, loginRequestCode);
        }

        public async Task Logout()
        {
            analytics.TrackEvent("Log Out");
            await Auth.GoogleSignInApi.SignOut(googleApiClient);
        }

        /// <summary>
        /// Reloads index.html either from the bundled assets or, with fromLocalUpdate, from
        /// UpdatePackage/content under the external files folder; each WebView call is posted to
        /// the UI thread.
        /// </summary>
        public void ReloadWebview(bool fromLocalUpdate = false)
        {
            if (!fromLocalUpdate)
            {
                // The asset is read on the calling thread, while the local-update file is read
                // inside the UI-thread action.
                string html = assetReader.ReadAssetFile("content/index.html");

                RunOnUiThread(() =>
                {
                    webView.LoadDataWithBaseURL("file:///android_asset/content/", html, "text/html", "UTF-8", null);
                });
            }
            else
            {
                RunOnUiThread(() =>
                  {
                      var contentFolder = System.IO.Path.Combine(Application.Context.GetExternalFilesDir(null).AbsolutePath, "UpdatePackage", "content");
                      string file = System.IO.File.ReadAllText(System.IO.Path.Combine(contentFolder, "index.html"));
                      // The base URL is the update folder, so relative paths in the updated page
                      // load from the files beside it.
                      webView.LoadDataWithBaseURL("file:///" + contentFolder + "/", file, "text/html", "UTF-8", null);
                  });
            }
        }

        public void CloseApplication()
        {
            // Finish ends this activity, after which OnDestroy detaches the handlers and
            // disconnects the sign-in client.
            Finish();
        }
    }
}

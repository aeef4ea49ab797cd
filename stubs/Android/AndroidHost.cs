// Stand-in for Android's part in running the app: launches the activity marked MainLauncher,
// hands typed method-call URLs to its WebView as the page's navigation, and back, pause and
// resume to the activity; "wait" waits for the answers still pending, as a page that awaits them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Views;
using Android.Webkit;

namespace Android.App
{
    public class AndroidHost
    {
        private readonly HashSet<string> pendingCallIds = new HashSet<string>();
        private readonly ManualResetEventSlim finished = new ManualResetEventSlim();
        private Activity activity;
        private WebView webView;

        /// <summary>
        /// The app's storage lives in dataPath: external files in "external", internal storage
        /// (the app data folder) in "internal".
        /// </summary>
        public AndroidHost(string dataPath)
        {
            dataPath = Path.GetFullPath(dataPath);
            Application.ExternalFilesPath = Path.Combine(dataPath, "external");
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(dataPath, "internal"));
            Directory.CreateDirectory(Path.Combine(dataPath, "internal"));
            Application.Context = new Application();
            Application.Clipboard = new ClipboardManager();
        }

        /// <summary>
        /// Screens of other apps, by intent action, that answer an activity started for a result.
        /// </summary>
        public Dictionary<string, Func<Intent, Tuple<Result, Intent>>> ResultScreens { get; } = new Dictionary<string, Func<Intent, Tuple<Result, Intent>>>();

        /// <summary>
        /// Input lines that talk to a stand-in, by their first word.
        /// </summary>
        public Dictionary<string, Action<string>> Commands { get; } = new Dictionary<string, Action<string>>();

        public TimeSpan AnswerTimeout { get; set; } = TimeSpan.FromSeconds(60);

        /// <summary>
        /// Launches the app's MainLauncher activity and reads input lines until the input ends and
        /// the calls still pending are answered, or until the activity finishes.
        /// </summary>
        public void Run(Assembly app, TextReader input)
        {
            Launch(app);
            while (!finished.IsSet)
            {
                var read = Task.Run(() => input.ReadLine());
                WaitHandle.WaitAny(new[] { ((IAsyncResult)read).AsyncWaitHandle, finished.WaitHandle });
                if (finished.IsSet)
                    break;
                if (read.Result == null)
                {
                    WaitForAnswers();
                    break;
                }
                Handle(read.Result.Trim());
            }
        }

        internal void OnFinished()
        {
            finished.Set();
        }

        private void Launch(Assembly app)
        {
            var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            activity = (Activity)Activator.CreateInstance(launcher);
            activity.Host = this;
            activity.RunOnUiThread(() => activity.OnCreate(null));
            webView = activity.Views.OfType<WebView>().First();
            webView.ScriptEvaluated += OnScriptEvaluated;
            activity.RunOnUiThread(() => activity.OnResume());
        }

        private void Handle(string line)
        {
            var command = line.Split(' ')[0];
            if (line.Length == 0 || line.StartsWith("#"))
                return;
            if (line.StartsWith("http://methodcall.api/"))
            {
                // A call without a callid cannot be answered, so nothing waits for it.
                var callId = Regex.Match(line, "[?&]callid=([^&]*)");
                if (callId.Success)
                    lock (pendingCallIds)
                        pendingCallIds.Add(Guid.TryParse(callId.Groups[1].Value, out var guid) ? guid.ToString() : callId.Groups[1].Value);
                activity.RunOnUiThread(() => webView.Navigate(line));
            }
            else if (line == "wait")
                WaitForAnswers();
            else if (line == "back")
                activity.RunOnUiThread(() => activity.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back)));
            else if (line == "pause")
                activity.RunOnUiThread(() => activity.OnPause());
            else if (line == "resume")
                activity.RunOnUiThread(() => activity.OnResume());
            else if (Commands.ContainsKey(command))
                Commands[command](line.Substring(command.Length).Trim());
            else
                Console.WriteLine("unknown input: " + line);
        }

        private void OnScriptEvaluated(string script)
        {
            var answered = Regex.Match(script, @"receiveResponse\('([^']*)'");
            if (answered.Success)
                lock (pendingCallIds)
                    pendingCallIds.Remove(answered.Groups[1].Value);
        }

        private void WaitForAnswers()
        {
            var deadline = DateTime.UtcNow + AnswerTimeout;
            while (!finished.IsSet && DateTime.UtcNow < deadline)
            {
                lock (pendingCallIds)
                    if (pendingCallIds.Count == 0)
                        return;
                finished.Wait(50);
            }
            lock (pendingCallIds)
                foreach (var callId in pendingCallIds)
                    Console.WriteLine("no answer for call " + callId);
        }
    }
}

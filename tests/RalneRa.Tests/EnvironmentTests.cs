/*
 * These tests drive the app through HostRun. Each one builds method-call URLs with Call, starts
 * the host process with them as typed lines, and then checks the printed output and the answer to
 * each call. They cover the clipboard, Google sign-in, storage reset with page reload, and
 * quitting.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;
using static HostRun;

public class EnvironmentTests
{
    [Fact]
    public void TextCopiedIsPastedBackAndThePasteStateIsPushedToThePage()
    {
        // The call is built before Run so that its URL, with its fresh callid, can be passed to
        // Payload afterwards to find its answer.
        var paste = Call("EnvironmentMethods.PasteFromClipboard");

        var run = Run(Call("EnvironmentMethods.InitPasteEnabledStateOnStartup"),
            Call("EnvironmentMethods.CopyToClipboard", "text", "vehicle.forward();"), paste);

        var disabled = run.IndexOf("js: window.carrierApp.setPasteEnabledState(false);");
        // The lower bound 0 fails if the false line is missing, since IndexOf gives -1. The upper
        // bound fails if the true line is missing or comes before the false line.
        Assert.InRange(disabled, 0, run.IndexOf("js: window.carrierApp.setPasteEnabledState(true);"));
        Assert.Equal("vehicle.forward();", (string)run.Payload(paste));
    }

    [Fact]
    public void SignInAnswersTheChosenAccountWhichSilentSignInFindsUntilSignOut()
    {
        var silentFirst = Call("EnvironmentMethods.TrySilentLogin");
        var cancelled = Call("EnvironmentMethods.RequestLogin");
        var login = Call("EnvironmentMethods.RequestLogin");
        var silent = Call("EnvironmentMethods.TrySilentLogin");
        var silentAfterLogout = Call("EnvironmentMethods.TrySilentLogin");

        // The typed account command sits between the two RequestLogin calls, so the first one is
        // expected to be cancelled and the second to answer with ann.
        var run = Run(silentFirst, cancelled, "account ann@example.com", login, silent,
            Call("EnvironmentMethods.RequestLogout"), silentAfterLogout);

        Assert.False((bool)run.Payload(silentFirst)["success"]);
        Assert.False((bool)run.Payload(cancelled)["success"]);
        Assert.Contains("appcenter: event Log In Failed {StatusCode=12501, StatusMessage=Sign-in was cancelled}", run.Output);
        Assert.Equal("ann@example.com", (string)run.Payload(login)["email"]);
        // Silent sign-in must find the same account id that the interactive sign-in returned.
        Assert.Equal((string)run.Payload(login)["id"], (string)run.Payload(silent)["id"]);
        Assert.False((bool)run.Payload(silentAfterLogout)["success"]);
    }

    [Fact]
    public void ReloadPageLoadsThePageAgainAndResetFilesystemClearsStorage()
    {
        var user = Call("UserMethods.GetUser", "id", "a1");

        var run = Run(Call("UserMethods.PersistUser", "userJson", "{\"id\": \"u1\", \"authId\": \"a1\"}"),
            Call("EnvironmentMethods.ResetFilesystem"), user, Call("EnvironmentMethods.ReloadPage"));

        // GetUser runs after ResetFilesystem, so the user persisted first must be gone.
        Assert.Null((string)run.Payload(user));
        // One page load at start-up and one from ReloadPage.
        Assert.Equal(2, run.Output.FindAll(l => l.StartsWith("page: file:///android_asset/content/")).Count);
    }

    [Fact]
    public void QuitPutsThePageToSleepAndEndsTheApp()
    {
        var clock = Stopwatch.StartNew();

        // The input stays open, so only Quit can end the process, and RunIn still requires exit
        // code 0.
        var run = RunIn(NewDataPath(), null, false, Call("EnvironmentMethods.Quit"));

        Assert.Contains("js: window.carrierApp.onPause()", run.Output);
        // The upper bound stays below HostRun's 90-second kill.
        Assert.InRange(clock.Elapsed.TotalSeconds, 4, 60);
    }
}

/*
 * Runs the host with back, pause and resume events and checks that the page loads from the bundled
 * content, that the start is tracked by both analytics services, and that the events reach the
 * page in order.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void TheAppLoadsThePageTracksTheStartAndPassesOnBackPauseAndResume()
    {
        var run = HostRun.Run("back", "pause", "resume");

        Assert.StartsWith("page: file:///android_asset/content/ (", run.Output[1]);
        Assert.Contains("appcenter: event Start App", run.Output);
        Assert.Contains("firebase: event Start_App", run.Output);
        var back = run.IndexOf("js: window.carrierApp.backButtonPressed()");
        var pause = run.IndexOf("js: window.carrierApp.onPause()");
        Assert.InRange(back, 0, pause);
        Assert.Equal("js: window.carrierApp.onResume()", run.Output[pause + 1]);
    }
}

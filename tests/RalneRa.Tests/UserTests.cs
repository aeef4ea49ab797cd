/*
 * Checks user storage and tracking calls: a persisted user is read back by its authId, and an
 * authId with a path step is refused. Tracking is reported off, recorded events leave no folder on
 * disk, and logged events reach both analytics services with their payload as properties.
 */
using Newtonsoft.Json.Linq;
using Xunit;
using static HostRun;

public class UserTests
{
    [Fact]
    public void AUserPersistedIsReadBackAndAnIdLeavingTheFolderIsRefused()
    {
        var user = new JObject { ["id"] = "u1", ["authId"] = "a1", ["name"] = "Ann" }.ToString();
        // Looked up by authId a1, not by id u1; the answer must be the exact text that was
        // persisted.
        var get = Call("UserMethods.GetUser", "id", "a1");
        var unknown = Call("UserMethods.GetUser", "id", "a2");
        var slash = Call("UserMethods.PersistUser", "userJson", new JObject { ["id"] = "u2", ["authId"] = "../a2" }.ToString());

        var run = Run(Call("UserMethods.PersistUser", "userJson", user), get, unknown, slash);

        Assert.Equal(user, (string)run.Payload(get));
        Assert.Contains("firebase: user id u1", run.Output);
        Assert.Equal(JTokenType.Null, run.Payload(unknown).Type);
        Assert.Equal("User persistion error", run.Error(slash));
    }

    [Fact]
    public void TrackingIsSwitchedOffAndEventsGoToAnalyticsWithTheirProperties()
    {
        var methods = Call("UserMethods.GetEnabledTrackingMethods");
        var save = Call("UserMethods.SaveRecordedEvents", "recordedEvents", "[{\"t\":1}]");

        // A JSON payload becomes the event's properties, plain text becomes a payload property,
        // and an empty payload gives an event with none; Firebase event names replace spaces with
        // underscores.
        var run = Run(methods, save,
            Call("UserMethods.LogEvent", "tag", "Level Done", "payload", "{\"level\": 3, \"time\": 1.5}"),
            Call("UserMethods.LogEvent", "tag", "Hint", "payload", "dig"),
            Call("UserMethods.LogEvent", "tag", "Opened", "payload", ""));

        var tracking = JObject.Parse((string)run.Payload(methods));
        Assert.False((bool)tracking["customEvents"]);
        Assert.False((bool)tracking["recording"]);
        run.Payload(save);
        Assert.False(System.IO.Directory.Exists(System.IO.Path.Combine(run.DataPath, "external", "UsageData")));
        Assert.Contains("appcenter: event Level Done {level=3, time=1.5}", run.Output);
        Assert.Contains("firebase: event Level_Done Bundle[{level=3, time=1.5}]", run.Output);
        Assert.Contains("appcenter: event Hint {payload=dig}", run.Output);
        Assert.Contains("appcenter: event Opened", run.Output);
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>
/// One run of the app as the README starts it: the host program in its own process, fed typed
/// lines, each followed by "wait" as a page awaits its calls, with what it printed.
/// </summary>
public class HostRun
{
    public string DataPath { get; private set; }
    public List<string> Output { get; private set; }
    public string Log { get; private set; }

    public static string NewDataPath()
    {
        return Path.Combine(Path.GetTempPath(), "ralnera-tests", Guid.NewGuid().ToString());
    }

    public static HostRun Run(params string[] lines)
    {
        return RunIn(NewDataPath(), null, lines);
    }

    public static HostRun RunIn(string dataPath, Dictionary<string, string> settings, params string[] lines)
    {
        return RunIn(dataPath, settings, true, lines);
    }

    /// <summary>
    /// With closeInput false the input stays open, so only the app can end the run.
    /// </summary>
    public static HostRun RunIn(string dataPath, Dictionary<string, string> settings, bool closeInput, params string[] lines)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        start.Environment["RALNERA_DATA"] = dataPath;
        foreach (var setting in settings ?? new Dictionary<string, string>())
            start.Environment[setting.Key] = setting.Value;
        using (var host = Process.Start(start))
        {
            var output = host.StandardOutput.ReadToEndAsync();
            var log = host.StandardError.ReadToEndAsync();
            foreach (var line in lines)
                host.StandardInput.Write(line + "\nwait\n");
            host.StandardInput.Flush();
            if (closeInput)
                host.StandardInput.Close();
            if (!host.WaitForExit(90000))
                host.Kill(true);
            Assert.Equal(0, host.ExitCode);
            return new HostRun { DataPath = dataPath, Output = output.Result.Split('\n').Select(l => l.TrimEnd('\r')).ToList(), Log = log.Result };
        }
    }

    /// <summary>
    /// The URL the page navigates to for a call: a fresh call id, then name=value pairs.
    /// </summary>
    public static string Call(string method, params string[] namesAndValues)
    {
        var url = "http://methodcall.api/" + method + "?callid=" + Guid.NewGuid();
        for (int i = 0; i < namesAndValues.Length; i += 2)
            url += "&" + namesAndValues[i] + "=" + Uri.EscapeDataString(namesAndValues[i + 1]);
        return url;
    }

    /// <summary>
    /// The CallResult the app answered the call with.
    /// </summary>
    public JObject Answer(string call)
    {
        var callId = Regex.Match(call, "callid=([^&]*)").Groups[1].Value;
        var prefix = "js: window.carrierApp._bridge.receiveResponse('" + callId + "', ";
        var line = Output.Single(l => l.StartsWith(prefix));
        return JObject.Parse(line.Substring(prefix.Length, line.Length - prefix.Length - 2));
    }

    public JToken Payload(string call)
    {
        var answer = Answer(call);
        Assert.False((bool)answer["isError"], (string)answer["errorMessage"]);
        return answer["payload"];
    }

    public string Error(string call)
    {
        var answer = Answer(call);
        Assert.True((bool)answer["isError"]);
        return (string)answer["errorMessage"];
    }

    public int IndexOf(string line)
    {
        return Output.IndexOf(line);
    }
}

/*
 * Checks what RunScriptFile answers for single scripts: the text chosen as the result, how logs
 * reach the page console, and the errors and messages for failing, empty, endless or too deep
 * scripts. Messages are compared against ScriptRunner constants, so the tests follow any change to
 * their text.
 */
using Shared.Compilation;
using Xunit;
using static HostRun;

public class ScriptTests
{
    [Fact]
    public void RunScriptFileAnswersTheLastLogAndWritesEveryLogToThePageConsole()
    {
        var call = Call("CompilationMethods.RunScriptFile", "script", "log(1); log({b: 2})");

        // The first Run argument is a raw method-call URL rather than a prepared call, and the
        // test then expects the bridge's error line in the host log.
        var run = Run("http://methodcall.api/CompilationMethods.RunScriptFile", call);

        // The answer is the last log, serialized as JSON; both logs reach the page console in
        // order, with quotes escaped inside the JS string.
        Assert.Equal("LOG: {\"b\":2}", (string)run.Payload(call));
        var first = run.IndexOf("js: window.carrierApp.consoleWriteLog(\"LOG: 1\");");
        Assert.Equal("js: window.carrierApp.consoleWriteLog(\"LOG: {\\\"b\\\":2}\");", run.Output[first + 1]);
        Assert.Contains("An error happenned during HandleMethodCallRequest() of the Bridge.", run.Log);
    }

    [Fact]
    public void TheResultShownIsTheFirstAlertThenTheValueThenTheLastLogAsText()
    {
        var sum = Call("CompilationMethods.RunScriptFile", "script", "1+2");
        var obj = Call("CompilationMethods.RunScriptFile", "script", "var a = {x: 1}; a");
        // Two alerts and a log: the first alert wins over the final value 5 and over the log.
        var alert = Call("CompilationMethods.RunScriptFile", "script", "log(0); alert('hi'); alert('again'); 5");
        // console.log counts as a log, and an undefined final value falls through to it.
        var console = Call("CompilationMethods.RunScriptFile", "script", "console.log([1, 2]); undefined");
        var function = Call("CompilationMethods.RunScriptFile", "script", "function f(x) { return x }\nf");
        var native = Call("CompilationMethods.RunScriptFile", "script", "log");
        var empty = Call("CompilationMethods.RunScriptFile", "script", " \n ");
        var nothing = Call("CompilationMethods.RunScriptFile", "script", "var q = 1;");

        var run = Run(sum, obj, alert, console, function, native, empty, nothing);

        Assert.Equal("3", (string)run.Payload(sum));
        Assert.Equal("{\"x\":1}", (string)run.Payload(obj));
        Assert.Equal("ALERT: hi", (string)run.Payload(alert));
        Assert.Equal("LOG: [1,2]", (string)run.Payload(console));
        Assert.Equal("function f(x) { return x }", (string)run.Payload(function));
        Assert.Equal("[native function]", (string)run.Payload(native));
        Assert.Equal(ScriptRunner.EmptyScriptMessage, (string)run.Payload(empty));
        Assert.Equal(ScriptRunner.NoResultsMessage, (string)run.Payload(nothing));
    }

    [Fact]
    public void AFailedScriptAnswersItsErrorAndLogsNothing()
    {
        var undefinedName = Call("CompilationMethods.RunScriptFile", "script", "log('before'); foo + 1");
        var thrown = Call("CompilationMethods.RunScriptFile", "script", "throw new Error('boom')");
        var recursion = Call("CompilationMethods.RunScriptFile", "script", "function r() { return r() } r()");
        var endless = Call("CompilationMethods.RunScriptFile", "script", "while (true) {}");

        var run = Run(undefinedName, thrown, recursion, endless);

        Assert.Equal("foo is not defined", run.Error(undefinedName));
        Assert.Equal("Error: boom", run.Error(thrown));
        Assert.Equal(ScriptRunner.StackOverflowMessage, run.Error(recursion));
        Assert.Equal(ScriptRunner.TimeoutMessage, run.Error(endless));
        // No consoleWriteLog line may appear, even for undefinedName, whose log('before') ran
        // before the error.
        Assert.DoesNotContain(run.Output, line => line.Contains("consoleWriteLog"));
    }
}

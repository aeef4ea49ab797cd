/*
 * Runs user scripts through an engine-specific RunScript and turns the outcome into one display
 * string. Each EvaluateScriptFile call starts a fresh RunResult, and Alert and Log append to it
 * while the script runs. Afterwards every entry is passed to LoggerAction and one text is picked
 * by priority. Engine errors arrive as CodeRunException, which is recorded and rethrown without
 * logging any feedback.
 */
using Shared.Compilation.FeedbackEntries;
using NiL.JS.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NiL.JS.Core.Functions;
using Shared.GameSimulation.ApiElements.Models;

namespace Shared.Compilation
{
    public abstract class ScriptRunner
    {
        private Action<string> LoggerAction;

        /// <summary>
        /// Replaced on each run. Alert and Log write into it, so calling them before the first run
        /// throws because it is still null.
        /// </summary>
        private RunResult runResult;

        protected abstract string RunScript(string script);
        public static string EmptyScriptMessage { get; private set; } = "Empty script file(s). Write some code to run! :)";
        public static string TimeoutMessage { get; private set; } = "Code running timed out. Do you have an infinite loop?";
        public static string StackOverflowMessage { get; private set; } = "Stack overflow error. Do you have functions calling themselves infinitely?";
        public static string UnknownErrorMessage { get; private set; } = "Unknown code running error. Please check your JavaScript code again.";
        public static string NoResultsMessage { get; private set; } = "There is no result to show. You may use \"console.log(message)\" function to display results.";

        /// <summary>
        /// NilScriptRunner passes this to the engine in whole milliseconds.
        /// </summary>
        public TimeSpan Timeout { get; set; } = TimeSpan.FromMilliseconds(5000);

        public ScriptRunner(Action<string> LoggerAction)
        {
            this.LoggerAction = LoggerAction;
        }

        public string EvaluateScriptFile(string script)
        {
            // Whitespace-only input counts as empty and never reaches the engine.
            script = script.Trim();

            if (string.IsNullOrEmpty(script))
            {
                return EmptyScriptMessage;
            }

            runResult = new RunResult();

            try
            {
                var result = RunScript(script);
                runResult.CloseWithJsEvalResult(result);
            }
            catch (CodeRunException ex)
            {
                this.runResult.AddErrorFromException(ex);
                throw;
            }

            // Skipped when the script failed, because the rethrow leaves the method first.
            LogAllFeedbacks();

            return EvaluateResult(runResult);
        }

        public string EvaluateMultipleScriptFiles(List<string> scriptList)
        {
            var script = ConcatScripts(scriptList);
            return EvaluateScriptFile(script);
        }

        protected void Alert(string message)
        {
            runResult.FeedbackEntries.Add(new AlertEntry(message));
        }

        protected void Log(string message)
        {
            runResult.FeedbackEntries.Add(new LogEntry(message));
        }

        public static string StringifyObject(object obj)
        {
            if (obj is JSValue)
            {
                var jsValue = obj as JSValue;

                if (jsValue.IsNull)
                {
                    return "null";
                }

                var jsValueResult = jsValue.Value;

                if (jsValueResult == null)
                {
                    return "undefined";
                }

                if (jsValueResult is string)
                {
                    return jsValueResult as string;
                }

                // Marshalled host methods report a placeholder instead of their source.
                if (jsValueResult is MethodProxy)
                {
                    return "[native function]";
                }

                if (jsValueResult is NiL.JS.BaseLibrary.Function)
                {
                    return jsValueResult.ToString();
                }

                // ISerializable types such as SeismicDetectorResult go through Json.NET instead of
                // the engine.
                if (jsValueResult is ISerializable)
                {
                    return Newtonsoft.Json.JsonConvert.SerializeObject(jsValueResult);
                }

                // Any other JS value is serialized by JSON.stringify in a separate, empty engine
                // context.
                var context = new Context();
                context.DefineVariable("__res").Assign(jsValue);
                return context.Eval("JSON.stringify(__res)").Value as string;
            }
            if (obj is string)
            {
                return obj as string;
            }

            return obj.ToString();
        }

        internal static string ConcatScripts(List<string> scriptList)
        {
            // Capacity is the total length plus four characters per file, enough for the single
            // newline appended after each.
            var script = new StringBuilder(scriptList.Sum(content => content.Length) + scriptList.Count * 4);

            foreach (var content in scriptList)
            {
                script.Append(content);
                // Keeps each file's last line from joining the next file's first line, e.g.
                // ["a()", "b()"] gives "a()\nb()\n".
                script.Append("\n");
            }

            return script.ToString();
        }

        /// <summary>
        /// Priority: the first alert wins; otherwise a result that is neither empty nor
        /// "undefined"; otherwise the last log; otherwise NoResultsMessage. E.g. log("a"); log("b")
        /// with an undefined final value returns "LOG: b".
        /// </summary>
        private string EvaluateResult(RunResult runResult)
        {
            var alertEntry = runResult.FeedbackEntries.FirstOrDefault(e => e is AlertEntry);

            if (alertEntry != null)
            {
                return alertEntry.DisplayableText;
            }

            if (!string.IsNullOrEmpty(runResult.DisplayableResult) && runResult.DisplayableResult != "undefined")
            {
                return runResult.DisplayableResult;
            }

            var logEntry = runResult.FeedbackEntries.LastOrDefault(e => e is LogEntry);

            if (logEntry != null)
            {
                return logEntry.DisplayableText;
            }

            return NoResultsMessage;
        }

        private void LogAllFeedbacks()
        {
            foreach (var entry in runResult.FeedbackEntries)
            {
                LoggerAction.Invoke(entry.DisplayableText);
            }
        }
    }
}

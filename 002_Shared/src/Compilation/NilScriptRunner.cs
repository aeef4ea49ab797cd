/*
 * Runs a script on the NiL.JS engine with alert, log and console.log bound to the base runner's
 * feedback collection, and converts each failure into a CodeRunException carrying a message meant
 * for the user.
 */
using System;
using System.Collections.Generic;
using NiL.JS;
using NiL.JS.Core;
using NiL.JS.Core.Functions;

namespace Shared.Compilation
{
    public class NilScriptRunner : ScriptRunner
    {
        public NilScriptRunner(Action<string> LoggerAction) : base(LoggerAction) { }

        protected override string RunScript(string script)
        {
            try
            {
                return RunModule(script);
            }
            catch (TimeoutException ex)
            {
                throw new CodeRunException(TimeoutMessage, ex);
            }
            catch (global::NiL.JS.Core.JSException ex)
            {
                // This is an exact text match; any other wording of a stack overflow falls through
                // to the generic JSException case.
                if (ex.Message == "RangeError: Stack Overflow")
                {
                    throw new CodeRunException(StackOverflowMessage, ex);
                }

                // Strips the prefix, e.g. "ReferenceError: x is not defined" becomes "x is not
                // defined".
                if (ex.Message.StartsWith("ReferenceError") && ex.Message.EndsWith("is not defined"))
                {
                    throw new CodeRunException(ex.Message.Substring("ReferenceError: ".Length), ex);
                }

                throw new CodeRunException(ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new CodeRunException(UnknownErrorMessage, ex);
            }
        }

        private string RunModule(string script)
        {
            var module = new global::NiL.JS.Module(script, null, NiL.JS.Options.SuppressUselessExpressionsElimination);

            // Alert
            Action<object> alert = obj =>
            {
                Alert(ScriptRunner.StringifyObject(obj));
            };
            module.Context.DefineVariable("alert").Assign(JSValue.Marshal(alert));

            // Log
            Action<object> log = obj =>
            {
                Log(ScriptRunner.StringifyObject(obj));
            };
            module.Context.DefineVariable("log").Assign(JSValue.Marshal(log));

            // console.log
            module.Context.Eval("console = { log: log }");

            // The timeout is passed in milliseconds, 5000 by default; the module's final value is
            // stringified and becomes the run's displayable result.
            return ScriptRunner.StringifyObject(module.Run(Convert.ToInt32(Timeout.TotalMilliseconds)));
        }
    }
}

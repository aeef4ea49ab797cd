// Stand-in for NiL.JS on Jint: a script error, with its message in NiL.JS's "Name: message" form.
using System;
using Jint.Native;
using Jint.Native.Object;
using Jint.Runtime;

namespace NiL.JS.Core
{
    public class JSException : Exception
    {
        internal const string StackOverflow = "RangeError: Stack Overflow";

        internal JSException(JavaScriptException ex) : base(MessageOf(ex), ex) { }

        private static string MessageOf(JavaScriptException ex)
        {
            if (!(ex.Error is ObjectInstance error))
            {
                return ex.Message;
            }
            var name = error.Get("name").ToString();
            var message = error.Get("message").ToString();
            // Jint guards the stack itself; NiL.JS names the same error this way.
            if (name == "RangeError" && message == "Maximum call stack size exceeded")
            {
                return StackOverflow;
            }
            return name + ": " + message;
        }
    }
}

// Stand-in for NiL.JS on Jint: a script with its own context, run for its completion value.
using System;
using NiL.JS.Core;

namespace NiL.JS
{
    public enum Options
    {
        None = 0,
        SuppressUselessExpressionsElimination = 1,
    }

    /// <summary>
    /// Raised before each statement while a module runs; a handler may throw to stop the script.
    /// </summary>
    public delegate void DebuggerCallback(Context sender, EventArgs e);

    public class Module
    {
        private readonly string code;

        public Module(string code, Action<string> messageCallback, Options options)
        {
            this.code = code;
            Context = new Context(this);
        }

        public Context Context { get; private set; }

        public event DebuggerCallback DebuggerCallback;

        /// <summary>
        /// Runs the script and gives its completion value; past the time limit a TimeoutException
        /// ends it.
        /// </summary>
        public JSValue Run(int timeLimitInMilliseconds)
        {
            Context.Deadline = DateTime.UtcNow.AddMilliseconds(timeLimitInMilliseconds);
            try
            {
                return Run();
            }
            finally
            {
                Context.Deadline = null;
            }
        }

        public JSValue Run()
        {
            return Context.Eval(code);
        }

        internal void OnStatement()
        {
            DebuggerCallback?.Invoke(Context, EventArgs.Empty);
        }
    }
}

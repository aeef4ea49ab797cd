using System;
using System.Diagnostics;
using NiL.JS;

namespace Shared.Compilation
{
    /// <summary>
    /// A module that stores only the timeout it is given: it ends the script once that time has
    /// passed since the last RestartTimeout.
    /// </summary>
    public class ConfiguredNilModule : Module
    {
        private TimeSpan timeout;
        private readonly Stopwatch sinceRestart = new Stopwatch();

        public ConfiguredNilModule(string code, TimeSpan timeout)
            : base(code, null, Options.SuppressUselessExpressionsElimination)
        {
            this.timeout = timeout;
            DebuggerCallback += (sender, e) =>
            {
                if (sinceRestart.Elapsed > this.timeout)
                {
                    throw new TimeoutException();
                }
            };
            sinceRestart.Start();
        }

        public void RestartTimeout()
        {
            sinceRestart.Restart();
        }
    }
}

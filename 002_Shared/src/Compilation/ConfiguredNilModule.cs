using System;
using NiL.JS;

namespace Shared.Compilation
{
    /// <summary>
    /// Stores only the timeout it is given.
    /// </summary>
    public class ConfiguredNilModule
    {
        private TimeSpan timeout;

        public ConfiguredNilModule(TimeSpan timeout)
        {
            this.timeout = timeout;
        }
    }
}

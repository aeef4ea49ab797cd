using System;

namespace Shared.Exceptions
{
    /// <summary>
    /// An error the page was already told about, passed on to answer the call.
    /// </summary>
    public class HandledException : AppException
    {
        public HandledException(string message, Exception innerException) : base(message, innerException) { }
    }
}

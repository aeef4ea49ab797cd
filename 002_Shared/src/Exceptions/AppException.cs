using System;

namespace Shared.Exceptions
{
    /// <summary>
    /// An error of the app itself; the others derive from it.
    /// </summary>
    public class AppException : Exception
    {
        public AppException(string message) : base(message) { }

        public AppException(string message, Exception innerException) : base(message, innerException) { }
    }
}

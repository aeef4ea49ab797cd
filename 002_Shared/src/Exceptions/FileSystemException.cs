using System;

namespace Shared.Exceptions
{
    /// <summary>
    /// Storing or loading projects, files or the user failed.
    /// </summary>
    public class FileSystemException : AppException
    {
        public FileSystemException(string message) : base(message) { }

        public FileSystemException(string message, Exception innerException) : base(message, innerException) { }
    }
}

/*
 * Logging contract with info, warning and error levels; warnings and errors also accept
 * exceptions.
 */
using System;

namespace Shared.NativeInterfaces
{
    public interface ILogger
    {
        void Info(string message);

        void Warn(string message);
        void Warn(Exception ex);

        void Error(string message);
        void Error(Exception ex);
    }
}

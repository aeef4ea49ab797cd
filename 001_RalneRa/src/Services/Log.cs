/*
 * Writes log messages to Android's log under the tag below; the exception overloads log
 * ex.ToString(), which includes the stack trace.
 */
using Shared.NativeInterfaces;
using System;

namespace RalneRa.Services
{
    /// <summary>
    /// Writes to Android's log under the app's tag.
    /// </summary>
    class Log : ILogger
    {
        const string tag = "RalneRa";

        public void Info(string message) => Android.Util.Log.Info(tag, message);

        public void Warn(string message) => Android.Util.Log.Warn(tag, message);

        public void Warn(Exception ex) => Android.Util.Log.Warn(tag, ex.ToString());

        public void Error(string message) => Android.Util.Log.Error(tag, message);

        public void Error(Exception ex) => Android.Util.Log.Error(tag, ex.ToString());
    }
}

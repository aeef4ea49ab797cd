// Stand-in for Android's log (logcat): lines go to standard error.
using System;

namespace Android.Util
{
    public static class Log
    {
        public static int Info(string tag, string message)
        {
            return Write("I", tag, message);
        }

        public static int Warn(string tag, string message)
        {
            return Write("W", tag, message);
        }

        public static int Error(string tag, string message)
        {
            return Write("E", tag, message);
        }

        private static int Write(string priority, string tag, string message)
        {
            var line = priority + "/" + tag + ": " + message;
            Console.Error.WriteLine(line);
            // Android returns the bytes written, but this returns the printed line's character
            // count.
            return line.Length;
        }
    }
}

/*
 * Blocks the calling thread for the given time.
 */
using Shared.NativeInterfaces;
using System;

namespace RalneRa.Services
{
    class Threading : IThreading
    {
        public void Sleep(TimeSpan time) => System.Threading.Thread.Sleep(time);
    }
}

/*
 * Blocks the calling thread for the given duration.
 */
using System;

namespace Shared.NativeInterfaces
{
    public interface IThreading
    {
        void Sleep(TimeSpan time);
    }
}

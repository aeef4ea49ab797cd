/*
 * Base for bridge method groups: each subclass receives shared NativeServices and decides in
 * HandleMethodCallRequest whether a command is its own.
 */
using System;
using System.Threading.Tasks;

namespace Shared.Bridge.MethodGroups
{
    public abstract class MethodGroup: NativeServiceUser
    {
        public abstract Task HandleMethodCallRequest(CallCommand callCommand, Action<CallCommand, object> respondMethod);

        public MethodGroup(NativeServices nativeServices) : base(nativeServices)
        {
        }
    }
}

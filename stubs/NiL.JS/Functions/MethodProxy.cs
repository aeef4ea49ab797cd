// Stand-in for NiL.JS on Jint: the value behind a .NET function handed to a script.
namespace NiL.JS.Core.Functions
{
    public class MethodProxy
    {
    }
}

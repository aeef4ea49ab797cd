// Stand-in for NiL.JS on Jint: a function written in the script; its text is its source.
namespace NiL.JS.BaseLibrary
{
    public class Function
    {
        private readonly Jint.Native.Function.Function function;

        internal Function(Jint.Native.Function.Function function)
        {
            this.function = function;
        }

        public override string ToString()
        {
            return function.ToString();
        }
    }
}

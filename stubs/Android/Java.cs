// Stand-in for Android's Java types that 001_RalneRa uses.
namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; private set; }
    }
}

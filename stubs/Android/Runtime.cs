// Stand-in for Xamarin's Android.Runtime members that 001_RalneRa uses.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Xamarin renumbers the ids of library resources here; the stand-in has no libraries, so
        /// the ids in Resource.designer.cs stay as they are.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

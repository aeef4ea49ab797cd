// Stand-in for Android.Net.Uri.
using System;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        private readonly string uriString;

        private Uri(string uriString)
        {
            this.uriString = uriString;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        }

        public string Scheme
        {
            get
            {
                var colon = uriString.IndexOf(':');
                return colon < 0 ? null : uriString.Substring(0, colon);
            }
        }

        /// <summary>
        /// This keeps any #fragment, which Android leaves out of the scheme-specific part.
        /// </summary>
        public string EncodedSchemeSpecificPart => uriString.Substring(uriString.IndexOf(':') + 1);

        public override string ToString()
        {
            return uriString;
        }
    }
}

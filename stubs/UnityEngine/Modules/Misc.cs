// Stand-in for Unity's Font, FontStyle, TextAnchor and WWW (WWW reads local files and file:// URLs at once; other URLs fail, as there is no network here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public sealed class Font : Object { }

    public class WWW
    {
        public bool isDone { get { return true; } }
        public string error { get; }
        public byte[] bytes { get; } = new byte[0];

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? new Uri(url).LocalPath : url;
            if (url.Contains("://") && !url.StartsWith("file://")) error = "Cannot connect to destination host";
            else if (!File.Exists(path)) error = "Cannot open file " + path;
            else bytes = File.ReadAllBytes(path);
        }
    }
}

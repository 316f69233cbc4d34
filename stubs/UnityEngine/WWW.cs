// Stands in for UnityEngine.WWW (obsolete in Unity): here it reads a local file path or file:// URL
// at once, so it is done on return; a missing file gives an error and no bytes. Dispose has nothing to free.
using System.IO;

namespace UnityEngine
{
    public partial class WWW : System.IDisposable
    {
        public WWW(string url)
        {
            var path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "file not found: " + path;
        }

        public bool isDone => true;
        public string error { get; }
        public byte[] bytes { get; }

        public void Dispose() { }
    }
}

// Stand-in for the Unity engine: TextAsset, a file's raw content.
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// A file's bytes, and its text read as UTF-8.
    /// </summary>
    public sealed class TextAsset : Object
    {
        private readonly byte[] data;

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public byte[] bytes => (byte[])data.Clone();

        public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
    }
}

using System.IO;
using System.Text;

namespace LannoTo.ORDesigner
{
    /// <summary>
    /// The encoding of a model file, from its byte order mark (UTF-8 when it has none).
    /// </summary>
    internal static class EncodingHelper
    {
        internal static Encoding GetEncoding(string path)
        {
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8, true))
            {
                reader.Peek();
                return reader.CurrentEncoding;
            }
        }
    }
}

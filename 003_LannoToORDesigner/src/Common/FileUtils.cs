/*
 * Converts between streams, byte arrays and strings. The two stream readers rewind to the start
 * and then put the caller's position back. StringToStream writes the encoding's preamble before
 * the text bytes and returns a stream positioned at zero. StringToBytes chains the two, so its
 * result includes that preamble.
 */
namespace LannoTo.ORDesigner.Common
{
    using System.IO;
    using System.Text;

    internal static class FileUtils
    {
        public static byte[] StreamToBytes(Stream stream)
        {
            // A null or zero-length stream yields an empty array rather than an exception.
            if ((stream == null) || (stream.Length == 0L))
            {
                return new byte[0];
            }
            long position = stream.Position;
            stream.Position = 0L;
            byte[] buffer = new byte[(int)stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            stream.Position = position;
            return buffer;
        }

        public static string StreamToString(Stream stream, Encoding encoding)
        {
            if ((stream == null) || (stream.Length == 0L))
            {
                return string.Empty;
            }
            long position = stream.Position;
            stream.Position = 0L;
            string str = new StreamReader(stream, encoding).ReadToEnd();
            stream.Position = position;
            return str;
        }

        public static byte[] StringToBytes(string input, Encoding encoding)
        {
            return StreamToBytes(StringToStream(input, encoding));
        }

        public static Stream StringToStream(string inputContents, Encoding encoding)
        {
            // For example, a UTF-8 encoding that emits a byte order mark gives a three-byte
            // preamble ahead of the text, while an encoding without one gives an empty preamble.
            byte[] preamble = encoding.GetPreamble(), bytes = encoding.GetBytes(inputContents);
            MemoryStream stream = new MemoryStream(preamble.Length + bytes.Length);
            stream.Write(preamble, 0, preamble.Length);
            stream.Write(bytes, 0, bytes.Length);
            stream.Position = 0L;
            return stream;
        }
    }
}

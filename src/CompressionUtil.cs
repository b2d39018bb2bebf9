/*
 * Converts strings and files to GZip bytes and back. Strings are encoded as UTF-16 before
 * compressing, and decompressed bytes are read back as UTF-16 unless a byte order mark names
 * another encoding; file bytes are compressed as they are.
 */
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Telrilor.LBI.Common
{
    /// <summary>
    /// GZip compression for the version 2 service. Text travels as UTF-16, the same encoding the
    /// uncompressed calls use.
    /// </summary>
    public static class CompressionUtil
    {
        public static byte[] ConvertStringToCompressedBytes(string data)
        {
            return Compress(Encoding.Unicode.GetBytes(data));
        }

        public static byte[] ConvertFileToCompressedBytes(string path)
        {
            return Compress(File.ReadAllBytes(path));
        }

        public static string ConvertCompressedBytesToString(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(zip, Encoding.Unicode))
            {
                return reader.ReadToEnd();
            }
        }

        private static byte[] Compress(byte[] data)
        {
            MemoryStream output = new MemoryStream();
            using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
            {
                zip.Write(data, 0, data.Length);
            }
            // ToArray comes after the GZipStream is disposed, because disposing writes the last
            // block and the GZip footer, and ToArray still works once the stream is closed.
            return output.ToArray();
        }
    }
}

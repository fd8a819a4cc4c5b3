using System.IO;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Stream and byte array helpers.
    /// </summary>
    public static class StreamUtil
    {
        /// <summary>Everything from the stream's current position to its end.</summary>
        public static byte[] ReadAllBytes(this Stream stream)
        {
            using (MemoryStream buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>True when both arrays are null, or hold the same bytes.</summary>
        public static bool AreEqual(byte[] left, byte[] right)
        {
            if (left == null || right == null) return left == right;
            if (left.Length != right.Length) return false;
            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i]) return false;
            }
            return true;
        }
    }
}

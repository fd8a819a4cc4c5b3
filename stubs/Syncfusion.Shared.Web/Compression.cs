// Stand-in for the Syncfusion compressed-stream helpers the grid uses to keep data in view state: the
// writer deflates bytes into a stream and the reader inflates a stream back to bytes, handing the work
// to System.IO.Compression.
using System.IO;
using System.IO.Compression;

namespace Syncfusion.Web.UI.WebControls.Shared.Common
{
    public enum CompressionLevel { NoCompression, BestSpeed, Normal, Best }

    public class CompressedStreamWriter
    {
        private readonly Stream output;
        private readonly bool noWrap;
        private readonly System.IO.Compression.CompressionLevel level;

        /// <param name="noWrap">True writes raw deflate data (without a zlib header), as the reader expects.</param>
        public CompressedStreamWriter(Stream output, bool noWrap, CompressionLevel level, bool closeStream)
        {
            this.output = output;
            this.noWrap = noWrap;
            this.level = level == CompressionLevel.NoCompression ? System.IO.Compression.CompressionLevel.NoCompression
                : level == CompressionLevel.BestSpeed ? System.IO.Compression.CompressionLevel.Fastest : System.IO.Compression.CompressionLevel.Optimal;
        }

        /// <summary>Compresses the bytes into the output stream; with close the compressed data is completed.</summary>
        public void Write(byte[] data, int offset, int count, bool close)
        {
            using (var deflate = new DeflateStream(output, level, leaveOpen: true))
                deflate.Write(data, offset, count);
        }
    }

    public class CompressedStreamReader
    {
        private readonly Stream input;

        public CompressedStreamReader(Stream input, bool noWrap) { this.input = input; }

        /// <summary>All the decompressed bytes of the input stream.</summary>
        public byte[] ReadToBuffer()
        {
            using (var deflate = new DeflateStream(input, CompressionMode.Decompress, leaveOpen: true))
            using (var result = new MemoryStream())
            {
                deflate.CopyTo(result);
                return result.ToArray();
            }
        }
    }
}

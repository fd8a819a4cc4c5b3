// Stand-in for Chilkat (ChilkatDnCore), which is not served: BinData, a growable byte buffer.
using System.IO;

namespace Chilkat
{
    public class BinData
    {
        private readonly MemoryStream _data = new MemoryStream();

        public byte[] GetBinary()
        {
            return _data.ToArray();
        }

        public bool AppendBinary(byte[] data)
        {
            _data.Write(data, 0, data.Length);
            return true;
        }

        public bool LoadBinary(byte[] data)
        {
            _data.SetLength(0);
            return AppendBinary(data);
        }
    }
}

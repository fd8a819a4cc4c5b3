// Stand-in for Chilkat (ChilkatDnCore), which is not served: Ftp2's size and modification time of an
// entry of the current listing (see Ftp2.cs), as FluentFTP parsed them.
using System;

namespace Chilkat
{
    public partial class Ftp2
    {
        /// <summary>The size in bytes of the entry at index; -1 when there is none.</summary>
        public long GetSize64(int index)
        {
            return Listing() && index < _listing.Count ? _listing[index].Size : -1;
        }

        public DateTime GetLastModifiedTime(int index)
        {
            return Listing() && index < _listing.Count ? _listing[index].Modified : DateTime.MinValue;
        }
    }
}

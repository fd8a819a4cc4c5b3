// Stand-in for Chilkat (ChilkatDnCore), which is not served: the size and modification time of an
// SFtpFile (see SFtp.cs), taken from the SSH.NET directory entry.
using System;
using Renci.SshNet.Sftp;

namespace Chilkat
{
    public partial class SFtpFile
    {
        internal SFtpFile(ISftpFile file) : this(file.Name, file.IsDirectory)
        {
            Size64 = file.Length;
            LastModifiedTime = file.LastWriteTime;
        }

        public long Size64 { get; private set; }
        public DateTime LastModifiedTime { get; private set; }
    }
}

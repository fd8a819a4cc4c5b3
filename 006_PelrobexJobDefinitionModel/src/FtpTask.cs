/*
 * Describes one FTP task: its eNonDataFTPTask action, the FTP and file system ids, the local and
 * remote directory and file, and a remote-delete flag.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    public class FtpTask
    {
        public string FtpSystemId { get; set; }
        public eNonDataFTPTask TaskAction { get; set; }
        public string FileSystemId { get; set; }
        public string LocalDirectory { get; set; }
        public string LocalFile { get; set; }
        public string RemoteDirectory { get; set; }
        public string RemoteFile { get; set; }
        public bool DeleteRemote { get; set; }
    }
}

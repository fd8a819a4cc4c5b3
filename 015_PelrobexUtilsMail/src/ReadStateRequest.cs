/*
 * Input to ReadStateSelector.Select: the stored position and the mailbox's current server, folder,
 * UID validity and next UID, plus mode, window, cap and the reference time.
 */
using System;

namespace Pelrobex.Utils.Mail
{
    public class ReadStateRequest
    {
        public ReadStatePosition Position { get; set; }
        public bool HasIdentity { get; set; }
        public string EmailServerId { get; set; }
        public string Folder { get; set; }
        public long UidValidity { get; set; }
        public long UidNext { get; set; }
        public bool DesignMode { get; set; }
        public int PreviewWindowDays { get; set; }
        public int BatchCap { get; set; }
        public DateTime AsOf { get; set; }
    }
}

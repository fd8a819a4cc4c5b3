/*
 * The last UID reached, its UID validity, and the server and folder it belongs to.
 */
namespace Pelrobex.Utils.Mail
{
    public class ReadStatePosition
    {
        public long LastUid { get; set; }

        public long UidValidity { get; set; }

        public string EmailServerId { get; set; }

        public string Folder { get; set; }
    }
}

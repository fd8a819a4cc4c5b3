/*
 * Serializable property bag with no logic. LastRead is nullable, so a record can exist before any
 * read time is set, while LastUid and UidValidity default to zero.
 */
using System;

namespace Pelrobex.Data.Model.EmailReadState
{
    [Serializable]
    public class EmailReadStateDto
    {
        public string JobId { get; set; }

        public string TfmHash { get; set; }

        public long LastUid { get; set; }

        public long UidValidity { get; set; }

        public string EmailServerId { get; set; }

        public string Folder { get; set; }

        public DateTime? LastRead { get; set; }
    }
}

/*
 * Decides which mail a run should process from the stored position and the mailbox's current
 * state. Select fills in defaults and takes the highest existing UID as UidNext minus one. It then
 * tests in a fixed order: design mode, missing identity, no position, other mailbox, zero LastUid,
 * changed UID validity and nothing new, and otherwise takes the range after LastUid. IsCurrent and
 * SameMailbox give other callers the same mailbox test.
 */
using System;
using System.Globalization;

namespace Pelrobex.Utils.Mail
{
    public static class ReadStateSelector
    {
        private const string IMAP_DATE = "{0:00}-{1}-{2:0000}";

        private static readonly string[] IMAP_MONTHS =
        {
            "Jan", "Feb", "Mar", "Apr", "May", "Jun",
            "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"
        };

        public static ReadStateSelection Select(ReadStateRequest request)
        {
            if (request == null)
                throw new ArgumentNullException("request");
            var batchCap = request.BatchCap > 0 ? request.BatchCap : 500;
            // UidNext 151 means UID 150 is the highest; zero or less means no mail is known.
            var highestUid = request.UidNext > 0 ? request.UidNext - 1 : 0;
            // Design mode is checked first so that a preview never reaches a branch that
            // establishes or advances a position.
            if (request.DesignMode)
            {
                var windowDays = request.PreviewWindowDays > 0 ? request.PreviewWindowDays : 3;
                return ReadStateSelection.PreviewWindow(ToImapDate(request.AsOf.AddDays(-windowDays)), highestUid, batchCap);
            }
            if (!request.HasIdentity)
            {
                // Cannot be told apart from one run to the next, so the whole mailbox (bounded by
                // the cap) is the only honest answer.
                if (highestUid == 0)
                    return ReadStateSelection.Nothing(ReadStateReason.NoIdentity, null);
                return ReadStateSelection.UidRange(ReadStateReason.NoIdentity, 1, highestUid, batchCap);
            }
            if (request.Position == null)
            {
                // The first position is established at the current highest UID rather than
                // processing the existing mail.
                return ReadStateSelection.Nothing(ReadStateReason.NoStoredPosition, highestUid);
            }
            // UIDs from another server or folder mean nothing here, so the position is restarted
            // at the current highest UID without processing any mail.
            if (!SameMailbox(request.Position, request.EmailServerId, request.Folder))
                return ReadStateSelection.Nothing(ReadStateReason.MailboxChanged, highestUid);
            // This is tested before the validity check, so LastUid 0 processes 1..highestUid even
            // after a validity change.
            if (request.Position.LastUid == 0 && highestUid > 0)
                return ReadStateSelection.UidRange(ReadStateReason.ProcessEverything, 1, highestUid, batchCap);
            // Old UIDs no longer line up, so unseen mail is taken instead and the position
            // restarts at highestUid.
            if (request.Position.UidValidity != request.UidValidity)
                return ReadStateSelection.Unseen(highestUid, batchCap);
            // LastUid 150 with UidNext 151 leaves nothing to do; LastUid 120 with the same UidNext
            // gives UID 121:150.
            if (request.Position.LastUid >= highestUid)
                return ReadStateSelection.Nothing(ReadStateReason.AlreadyUpToDate, null);
            return ReadStateSelection.UidRange(ReadStateReason.StoredPosition, request.Position.LastUid + 1, highestUid, batchCap);
        }

        public static string ToImapDate(DateTime date)
        {
            // English month names under the invariant culture give the dd-Mon-yyyy form that IMAP
            // SEARCH expects; day 7 of March becomes "07-Mar-" followed by the year.
            return string.Format(CultureInfo.InvariantCulture, IMAP_DATE, date.Day, IMAP_MONTHS[date.Month - 1], date.Year);
        }

        public static bool IsCurrent(ReadStatePosition position, string emailServerId, string folder, long uidValidity)
        {
            return position != null && SameMailbox(position, emailServerId, folder) && position.UidValidity == uidValidity;
        }

        /// <summary>
        /// A UID is only meaningful inside one folder on one server. Empty and INBOX name the same
        /// folder here.
        /// </summary>
        public static bool SameMailbox(string positionEmailServerId, string positionFolder, string emailServerId, string folder)
        {
            return string.Equals(positionEmailServerId ?? string.Empty, emailServerId ?? string.Empty, StringComparison.OrdinalIgnoreCase)
                && string.Equals(NormaliseFolder(positionFolder), NormaliseFolder(folder), StringComparison.OrdinalIgnoreCase);
        }

        private static bool SameMailbox(ReadStatePosition position, string emailServerId, string folder)
        {
            return SameMailbox(position.EmailServerId, position.Folder, emailServerId, folder);
        }

        private static string NormaliseFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder))
                return "INBOX";
            return folder;
        }
    }
}

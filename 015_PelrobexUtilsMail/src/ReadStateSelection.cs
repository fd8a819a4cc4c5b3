/*
 * Carries one read-state decision: the action, its reason, the IMAP search text to send, inclusive
 * UID bounds, a batch cap and any UID at which to start a new position. Only the four factories
 * build it, and each one fixes the action and the matching criteria. Bound then trims the UIDs a
 * search returned to those bounds and the cap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Utils.Mail
{
    public class ReadStateSelection
    {
        private const string UID_RANGE_CRITERIA = "UID {0}:{1}";
        private const string UNSEEN_CRITERIA = "UNSEEN";
        private const string SINCE_CRITERIA = "SINCE {0}";

        private ReadStateSelection(ReadStateAction action, ReadStateReason reason, string searchCriteria, long lowestUid, long highestUid, int batchCap, long? establishAtUid)
        {
            Action = action;
            Reason = reason;
            SearchCriteria = searchCriteria;
            LowestUid = lowestUid;
            HighestUid = highestUid;
            BatchCap = batchCap;
            EstablishAtUid = establishAtUid;
        }

        public ReadStateAction Action { get; private set; }
        public ReadStateReason Reason { get; private set; }
        public string SearchCriteria { get; private set; }
        public long LowestUid { get; private set; }
        public long HighestUid { get; private set; }
        public int BatchCap { get; private set; }
        /// <summary>
        /// Set by Unseen, and by Nothing when its caller passes one: where a new position should
        /// start, so a run can record its place without processing older mail.
        /// </summary>
        public long? EstablishAtUid { get; private set; }

        public static ReadStateSelection Nothing(ReadStateReason reason, long? establishAtUid)
        {
            return new ReadStateSelection(ReadStateAction.ProcessNothing, reason, string.Empty, 0, 0, 0, establishAtUid);
        }

        public static ReadStateSelection UidRange(ReadStateReason reason, long lowestUid, long highestUid, int batchCap)
        {
            // Bounds 101 and 150 give "UID 101:150".
            var criteria = string.Format(UID_RANGE_CRITERIA, lowestUid, highestUid);
            return new ReadStateSelection(ReadStateAction.ProcessUidRange, reason, criteria, lowestUid, highestUid, batchCap, null);
        }

        public static ReadStateSelection Unseen(long highestUid, int batchCap)
        {
            return new ReadStateSelection(ReadStateAction.ProcessUnseen, ReadStateReason.UidValidityChanged, UNSEEN_CRITERIA, 1, highestUid, batchCap, highestUid);
        }

        public static ReadStateSelection PreviewWindow(string since, long highestUid, int batchCap)
        {
            var criteria = string.Format(SINCE_CRITERIA, since);
            return new ReadStateSelection(ReadStateAction.ProcessPreviewWindow, ReadStateReason.DesignMode, criteria, 1, highestUid, batchCap, null);
        }

        public IList<long> Bound(IEnumerable<long> uids)
        {
            // ProcessNothing has zero bounds and cap, so it returns an empty list at once.
            if (uids == null || Action == ReadStateAction.ProcessNothing)
                return new List<long>();
            // UIDs 150, 90, 120, 120, 130 with bounds 100..150 and cap 2 give 120, 130: the
            // out-of-range UID is dropped, duplicates are merged and the lowest are kept.
            return uids
                .Where(uid => uid >= LowestUid && uid <= HighestUid)
                .Distinct()
                .OrderBy(uid => uid)
                .Take(BatchCap)
                .ToList();
        }
    }
}

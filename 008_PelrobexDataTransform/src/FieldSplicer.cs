using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Thrown when a splice fails - a failed fetch with the on-error action set to Halt, or a fatal fetch error.
    /// Carries the underlying exception so the transform stops rather than processing on with missing data.
    /// </summary>
    [Serializable]
    public class FieldSpliceException : Exception
    {
        public FieldSpliceException(string message) : base(message) { }
        public FieldSpliceException(string message, Exception inner) : base(message, inner) { }
        protected FieldSpliceException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Runtime engine that splices fetched field values into a record as it is loaded. Once per trigger record it
    /// resolves the trigger's match keys, serves the spliced row from the cache or fetches it from the splice source,
    /// and projects the values into the record's splice slots.
    /// </summary>
    public class FieldSplicer
    {
        /// <summary>Default maximum number of distinct key combinations held in the spliced-row cache.</summary>
        public const int DEFAULT_CACHE_CAPACITY = 1000;

        private readonly TransformDefinition _tfmDef;

        private readonly ITransformAuditController _auditController;

        private readonly SystemImport _hostingImport;

        private readonly ISpliceSource _source;

        private readonly SpliceBaseRead _baseRead;

        /// <summary>
        /// Keyed by record id; if splice.Triggers names a record twice, the later trigger replaces
        /// the earlier one.
        /// </summary>
        private readonly Dictionary<string, SpliceTrigger> _triggers;

        /// <summary>
        /// Ordered slot ids passed to the source on each fetch; _slotIds is the same set, used for
        /// fast lookup.
        /// </summary>
        private readonly string[] _slotIdList;

        private readonly HashSet<string> _slotIds;

        /// <summary>
        /// Ordinal comparison, so a skip key matches only an exact, case-sensitive key value.
        /// </summary>
        private readonly HashSet<string> _skipKeys;

        private readonly SpliceCache _cache;

        /// <summary>
        /// Shadow transform definition built from the hosting import, created lazily on the first key field
        /// that has to be read outside the record.
        /// </summary>
        private TransformDefinition _shadowTfmDef;

        /// <summary>
        /// Builds an engine for one splice. <paramref name="tfmDef"/> is the transform whose records the engine
        /// amends; <paramref name="satelliteTfmDef"/> carries the slot definitions and the skip-keys attribute.
        /// </summary>
        public FieldSplicer(TransformDefinition tfmDef, ITransformAuditController auditController, SpliceDefinition splice, SystemImport hostingImport,
            TransformDefinition satelliteTfmDef, ISpliceSource source, SpliceBaseRead baseRead, int cacheCapacity = DEFAULT_CACHE_CAPACITY)
        {
            _tfmDef = tfmDef;
            _auditController = auditController;
            _hostingImport = hostingImport;
            _source = source;
            _baseRead = baseRead;

            _triggers = new Dictionary<string, SpliceTrigger>();
            foreach (SpliceTrigger trigger in splice.Triggers)
                _triggers[trigger.RecordId] = trigger;

            TransformRecordDefinition sourceRecordDef = satelliteTfmDef.TopRecordDefinition;

            _slotIdList = SpliceFlattener.SlotIds(sourceRecordDef);
            _slotIds = new HashSet<string>(_slotIdList, StringComparer.Ordinal);
            _skipKeys = ParseSkipKeys(sourceRecordDef.RecordAttributeByName("skipkeys"));
            _cache = new SpliceCache(cacheCapacity);
        }

        /// <summary>Clears the spliced rows the cache holds.</summary>
        public void Initialise()
        {
            // Rows cached from an earlier run could be stale, so they are cleared here before
            // reuse.
            _cache.Clear();
        }

        /// <summary>
        /// Resolves and splices one record. On each trigger record it resolves the splice key, serves the row from the
        /// cache or fetches it, and fills the slots. With no key or no data the slots are left <c>null</c>.
        /// A record with no trigger is passed through untouched.
        /// </summary>
        public void Apply(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            if (!_triggers.TryGetValue(recDef.RecordId, out SpliceTrigger trigger))
                return;     // not a trigger record - passed through unchanged

            List<int> slotPositions = null;
            // Records only the positions of slot fields present in this record; fields that are
            // not slots are never touched.
            for (int i = 0; i < fieldIds.Length; i++)
            {
                if (_slotIds.Contains(fieldIds[i]))
                {
                    if (slotPositions == null)
                        slotPositions = new List<int>();
                    slotPositions.Add(i);
                }
            }

            // Trigger record with no slots - nothing to splice.
            if (slotPositions == null)
                return;

            // Resolve the key first, before consulting the cache - with no resolvable key there is nothing to look up.
            SpliceKey key = ResolveKey(trigger, recDef, fieldIds, values);
            // A null key means an empty or skipped key value. Nothing is cached and the source is
            // not called, so the slots are cleared to null.
            if (key == null)
            {
                // Splice key unresolved - slots null.
                Project(spliced: null, fieldIds, values, slotPositions);
                return;
            }

            // A hit may hold the null No-data marker, which projects nulls without fetching again.
            if (_cache.TryGet(key, out IDictionary<string, object> spliced))
            {
                Project(spliced, fieldIds, values, slotPositions);
                return;
            }

            SpliceResult result = FetchSingle(key);
            switch (result.Outcome)
            {
                case SpliceOutcome.Success:
                    // Both success and No-data are cached, so each key is fetched once while it
                    // stays in the cache.
                    _cache.Put(key, result.Values);
                    Project(result.Values, fieldIds, values, slotPositions);
                    break;

                case SpliceOutcome.NoData:
                    _cache.Put(key, null);
                    Project(spliced: null, fieldIds, values, slotPositions);
                    break;

                // Warnings are not cached, so a later record with the same key fetches again.
                // Under Halt, HandleWarning throws before projection.
                case SpliceOutcome.Warning:
                    HandleWarning(recDef.RecordId, key, result);
                    Project(spliced: null, fieldIds, values, slotPositions);
                    break;
            }
        }

        /// <summary>
        /// Fetches one key from the splice source. A missing or <c>null</c> result is treated as No-data.
        /// </summary>
        private SpliceResult FetchSingle(SpliceKey key)
        {
            IDictionary<SpliceKey, SpliceResult> results = _source.Fetch(new[] { key }, _slotIdList);
            // A null dictionary, a missing entry or a null result are all treated as No-data, not
            // as a failure.
            return results != null && results.TryGetValue(key, out SpliceResult result) && result != null ? result : SpliceResult.NoData();
        }

        /// <summary>
        /// Resolves the splice key from the trigger's key fields - taken from the record, or read through the base
        /// reader when the record does not carry the field. Returns <c>null</c> when a key value is empty or one of the
        /// skip keys, which the caller maps to a <c>null</c> projection.
        /// </summary>
        private SpliceKey ResolveKey(SpliceTrigger trigger, TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>(trigger.Keys.Count);

            foreach (SpliceTriggerKey triggerKey in trigger.Keys)
            {
                // The record's own field value is used when present; otherwise the base reader
                // supplies it.
                int pos = Array.IndexOf(fieldIds, triggerKey.FieldId);
                object raw = pos >= 0 ? values[pos] : PeekBaseField(recDef.RecordId, triggerKey.FieldId);
                // Formatted with the invariant culture so numeric and date keys give the same text
                // whatever the thread culture.
                string value = raw == null ? null : Convert.ToString(raw, CultureInfo.InvariantCulture);

                if (string.IsNullOrEmpty(value) || _skipKeys.Contains(value))
                    return null;

                // The token names the key part for the source; when no token is set the field id
                // is used instead.
                string token = string.IsNullOrEmpty(triggerKey.Token) ? triggerKey.FieldId : triggerKey.Token;
                pairs.Add(new KeyValuePair<string, string>(token, value));
            }

            return new SpliceKey(pairs);
        }

        /// <summary>
        /// Reads a single field through the base reader, against the shadow transform's record definition.
        /// </summary>
        private object PeekBaseField(string recordId, string fieldId)
        {
            object[] values = new object[1];
            // The base reader fills the one-element array in place, in the order of the field id
            // array.
            _baseRead(ShadowRecordDefinition(recordId), new[] { fieldId }, values);
            return values[0];
        }

        /// <summary>
        /// Returns the shadow transform's record definition, building the shadow transform from the hosting import
        /// on first use.
        /// </summary>
        private TransformRecordDefinition ShadowRecordDefinition(string recordId)
        {
            if (_shadowTfmDef == null)
                _shadowTfmDef = ReaderSpliceSource.CreateImportTransform(_hostingImport, _tfmDef.TransformId);

            // Looked up by record id in the shadow transform, which is transposed from the hosting
            // import and not from _tfmDef.
            return _shadowTfmDef[recordId];
        }

        /// <summary>
        /// Records a fetch warning per the transform's on-error action. Halt throws a <see cref="FieldSpliceException"/>
        /// carrying the underlying error; otherwise the warning is written to the audit log and the record continues
        /// with NULL data.
        /// </summary>
        private void HandleWarning(string recordId, SpliceKey key, SpliceResult result)
        {
            string message = string.Format(TransformRsrc.SPLICE_FETCH_ROW_WARNING, recordId, key, result.Message);
            // Halt throws before any audit entry is written, so a halted warning is never logged.
            if (_tfmDef.AuditDefinition.ErrorAction == eTransformErrorAction.eTransformErrorActionAbort)
                throw new FieldSpliceException(message, result.Error);

            _auditController.WriteAuditLog(_tfmDef.TransformId,
                new ErrorEntry()
                {
                    ResultCode = result.Error != null ? result.Error.GetType().Name : typeof(FieldSpliceException).Name,
                    ErrorReason = message
                });
        }

        /// <summary>
        /// Projects spliced field values into the slots, in place. A <c>null</c> <paramref name="spliced"/>
        /// row fills every slot with NULL. A non-null row sets each slot to its fetched value, defaulting to NULL for
        /// a column the row does not hold.
        /// </summary>
        private static void Project(IDictionary<string, object> spliced, string[] fieldIds, object[] values, List<int> slotPositions)
        {
            foreach (int pos in slotPositions)
            {
                object val = null;
                if (spliced != null)
                    spliced.TryGetValue(fieldIds[pos], out val);

                values[pos] = val;
            }
        }

        /// <summary>
        /// Parses the source record's skip-keys attribute - a comma-separated list naming key values that
        /// short-circuit the fetch - into a set, trimmed and ignoring empty entries. An empty or absent attribute
        /// yields an empty set.
        /// </summary>
        private static HashSet<string> ParseSkipKeys(string skipKeys)
        {
            HashSet<string> set = new HashSet<string>(StringComparer.Ordinal);
            if (!string.IsNullOrEmpty(skipKeys))
            {
                // Entries are trimmed before they are stored, so " A , B " gives {"A","B"};
                // whitespace-only entries are dropped.
                foreach (string entry in skipKeys.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (entry.Trim() != string.Empty)
                        set.Add(entry.Trim());
                }
            }

            return set;
        }

        /// <summary>
        /// Bounded LRU cache of spliced rows keyed by splice key. Holds at most the capacity of most-recently
        /// used entries, evicting the least-recently used when full. A <c>null</c> row is the cached No-data marker and
        /// is served back through TryGet.
        /// </summary>
        private class SpliceCache
        {
            private class CacheEntry
            {
                public SpliceKey Key { get; set; }
                public IDictionary<string, object> Values { get; set; }
            }

            private readonly int _capacity;
            /// <summary>
            /// The map finds entries in O(1) and the list holds recency order, most recent first.
            /// Both must change together.
            /// </summary>
            private readonly Dictionary<SpliceKey, LinkedListNode<CacheEntry>> _map = new Dictionary<SpliceKey, LinkedListNode<CacheEntry>>();
            private readonly LinkedList<CacheEntry> _order = new LinkedList<CacheEntry>();

            public SpliceCache(int capacity)
            {
                _capacity = capacity;
            }

            /// <summary>Looks up a key; on a hit promotes it to most-recently used. A cached No-data entry returns <c>true</c> with a <c>null</c> row.</summary>
            public bool TryGet(SpliceKey key, out IDictionary<string, object> values)
            {
                if (!_map.TryGetValue(key, out LinkedListNode<CacheEntry> node))
                {
                    values = null;
                    return false;
                }

                // The node is moved to the front so it becomes the most-recently used.
                _order.Remove(node);
                _order.AddFirst(node);
                values = node.Value.Values;
                return true;
            }

            /// <summary>Stores a row (or a null No-data marker) for a key, evicting the least-recently used entry when over capacity.</summary>
            public void Put(SpliceKey key, IDictionary<string, object> values)
            {
                if (_map.TryGetValue(key, out LinkedListNode<CacheEntry> existing))
                {
                    // An existing node is unlinked and reused, so the map still points at the same
                    // node when it is re-added at the front.
                    _order.Remove(existing);
                    existing.Value.Values = values;
                }
                else
                {
                    LinkedListNode<CacheEntry> node = new LinkedListNode<CacheEntry>(new CacheEntry { Key = key, Values = values });
                    _map[key] = node;
                }

                _order.AddFirst(_map[key]);

                // Evicts at most one entry per Put. With capacity 1000, the 1001st distinct key
                // evicts the tail entry.
                if (_map.Count > _capacity)
                {
                    LinkedListNode<CacheEntry> lru = _order.Last;
                    _order.RemoveLast();
                    _map.Remove(lru.Value.Key);
                }
            }

            /// <summary>Clears the cache.</summary>
            public void Clear()
            {
                _map.Clear();
                _order.Clear();
            }
        }
    }
}

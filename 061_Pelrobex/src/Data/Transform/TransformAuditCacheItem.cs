using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.Collections;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform
{
    
    /// <summary>
    /// Class TransformAuditCacheItem.
    /// </summary>
    class TransformAuditCacheItem
    {
        /// <summary>
        /// Each transform has many records. We cache them here so that we can look them up in the 
        /// and filter them in them in parallel tasks without reloading the transform definition.
        /// </summary>
        /// <remarks>
        /// This list needs to be cached at startup and then thread safe access is used to 
        /// retrieve the caching data from the mt safe collection.
        /// </remarks>
        private readonly ThreadSafeDictionary<string, RecordAuditCacheItem> _recordCacheItems = new ThreadSafeDictionary<string, RecordAuditCacheItem>();
        
        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TransformAuditCacheItem"/> class.
        /// </summary>
        /// <param name="transformDefinition">The internal TFM definition.</param>
        public TransformAuditCacheItem(TransformDefinition transformDefinition)
        {
            // This must be set before CacheDefinition runs, because CacheDefinition reads
            // AuditDefinition.ReportWarnings.
            AuditDefinition = transformDefinition.AuditDefinition;
            CacheDefinition(transformDefinition);
        }

        #endregion // ctor

        /// <summary>
        /// Gets or sets a value indicating whether [audit warnings].
        /// </summary>
        /// <value><c>true</c> if [audit warnings]; otherwise, <c>false</c>.</value>
        public bool AuditWarnings { get; set; }

        /// <summary>
        /// Gets the audit definition.
        /// </summary>
        /// <value>The audit definition.</value>
        public AuditDefinition AuditDefinition { get; private set; }

        /// <summary>
        /// Determines whether the specified record has a warning field.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <returns><c>true</c> if the record has a warning message field; otherwise, <c>false</c>.</returns>
        public bool RecordHasWarningField(string recordId)
        {
            // Unlike GetCounterValue, an unknown recordId is not guarded here. The controller
            // catches KeyNotFoundException around these lookups.
            return _recordCacheItems[recordId].HasWarningField;
        }

        /// <summary>
        /// Determines whether the specified record has an error field.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <returns><c>true</c> if the record has an error message field; otherwise, <c>false</c>.</returns>
        public bool RecordHasErrorField(string recordId)
        {
            return _recordCacheItems[recordId].HasErrorField;
        }
        /// <summary>
        /// Determines whether the specified record has a 200 row status field.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <returns><c>true</c> if the record has a 200 row status field; otherwise, <c>false</c>.</returns>
        public bool RecordHasStatusField(string recordId)
        {
            return _recordCacheItems[recordId].HasStatusField;
        }

        /// <summary>
        /// Gets the record event counter.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <returns>System.Int32.</returns>
        public int GetCounterValue(string recordId, AuditEventType eventType)
        {
            // A record with no counted events yet, or one not in the definition, reads as 0 rather
            // than failing.
            RecordAuditCacheItem rci;
            if (_recordCacheItems.TryGetValue(recordId, out rci))
            {
                return rci.EventCount(eventType);
            }
            return 0;
        }

        /// <summary>
        /// Gets the record log fields.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <returns>List{System.String}.</returns>
        public List<string> RecordLogFields(string recordId)
        {
            // The list is built once when the definition is cached. Callers get the shared
            // instance, not a copy.
            return _recordCacheItems[recordId].LogFields;
        }

        /// <summary>
        /// Adds the process summary counter.
        /// </summary>
        /// <param name="recordId">The record identifier.</param>
        /// <param name="eventType">Type of the event.</param>
        /// <param name="eventCount">The event count.</param>
        public void AddProcessSummaryCounterEvent(string recordId, AuditEventType eventType, int eventCount)
        {
            // The recordId must be one cached from the transform definition. Counts accumulate for
            // the lifetime of this item.
            _recordCacheItems[recordId].AddProcessSummaryCounterEvent(eventType, eventCount);
        }

        /// <summary>
        /// Summaries the counters.
        /// </summary>
        /// <returns>List&lt;TransformTaskFieldReplacement&gt;.</returns>
        public List<TransformTaskFieldReplacement> SummaryCounters()
        {
            // The result is rebuilt on every call from the current counter values, so it reflects
            // counts at the moment of the call.
            List<TransformTaskFieldReplacement> counterTokens = new List<TransformTaskFieldReplacement>();

            foreach (RecordAuditCacheItem recordCacheItem in _recordCacheItems.Values)
            {
                // Each record contributes only the event types it has actually counted. A record
                // with no events adds nothing.
                counterTokens.AddRange(recordCacheItem.ProcessCounters);
            }

            return counterTokens;
        }

        /// <summary>
        /// Caches the record transform field if it is a warning, error or log.
        /// </summary>
        private void CacheDefinition(TransformDefinition transformDefinition)
        {
            // Copied once at construction, so later changes to AuditDefinition.ReportWarnings are
            // not seen.
            AuditWarnings = AuditDefinition.ReportWarnings;
            
            foreach (TransformRecordDefinition transformRecordDefinition in transformDefinition)
            {
                // Keyed by RecordId. Later lookups use Transaction.TransactionId, so the two must
                // hold the same value.
                _recordCacheItems.Add(transformRecordDefinition.RecordId, new RecordAuditCacheItem(transformRecordDefinition));
            }
        }

        /// <summary>
        /// Class RecordAuditCacheItem.
        /// </summary>
        class RecordAuditCacheItem
        {
            /// <summary>
            /// One lock per record, so concurrent tasks working on different records do not block
            /// each other.
            /// </summary>
            private readonly object _writeLock = new object();
            private readonly Dictionary<AuditEventType, int> _processCounters = new Dictionary<AuditEventType, int>();

            public RecordAuditCacheItem(TransformRecordDefinition recDef)
            {
                CacheRecordDefinition(recDef);
            }

            /// <summary>
            /// Gets or sets the record identifier.
            /// </summary>
            /// <value>The record identifier.</value>
            public string RecordId { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this instance has warning field.
            /// </summary>
            /// <value><c>true</c> if this instance has warning field; otherwise, <c>false</c>.</value>
            public bool HasWarningField { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this instance has error field.
            /// </summary>
            /// <value><c>true</c> if this instance has error field; otherwise, <c>false</c>.</value>
            public bool HasErrorField { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether this instance has sage 200 row status.
            /// </summary>
            /// <value><c>true</c> if this instance has sage 200 row status; otherwise, <c>false</c>.</value>
            public bool HasStatusField { get; set; }
            /// <summary>
            /// Gets or sets the on error message.
            /// </summary>
            /// <value>The on error message.</value>
            public string OnErrorMessage { get; set; }
            /// <summary>
            /// Gets or sets the log fields.
            /// </summary>
            /// <value>The log fields.</value>
            public List<string> LogFields { get; set; }
            /// <summary>
            /// Gets the process counters.
            /// </summary>
            /// <value>The process counters.</value>
            public List<TransformTaskFieldReplacement> ProcessCounters
            {
                get
                {
                    // Every event type stored in _processCounters must have an entry in
                    // _eventTranslations. Otherwise this lookup throws when the summary is built.
                    return _processCounters.Select(
                        i => new TransformTaskFieldReplacement
                        {
                            RecordId = RecordId, 
                            FieldId = _eventTranslations[i.Key],
                            Value = i.Value,
                            IsCustomReplacement = true
                        }).ToList();
                }
            }
            /// <summary>
            /// Gets the event count.
            /// </summary>
            /// <param name="eventType">Type of the event.</param>
            /// <returns>System.Int32.</returns>
            public int EventCount(AuditEventType eventType)
            {
                int value;
                // An event type never added counts as 0.
                lock (_writeLock)
                {
                    return _processCounters.TryGetValue(eventType, out value) ? value : 0;
                }
            }
            /// <summary>
            /// Adds the process summary counter event.
            /// </summary>
            /// <param name="eventType">Type of the event.</param>
            /// <param name="eventCount">The event count.</param>
            public void AddProcessSummaryCounterEvent(AuditEventType eventType, int eventCount)
            {
                // The check-then-add must stay inside the lock. Two threads adding the first event
                // of a type would otherwise both call Add.
                lock (_writeLock)
                {
                    if (_processCounters.ContainsKey(eventType))
                    {
                        // Adds eventCount to the running total, so OnError can add several errors
                        // in one call. For example, 2 then 3 gives 5.
                        _processCounters[eventType] =  _processCounters[eventType] + eventCount;
                        return;
                    }
                    _processCounters.Add(eventType, eventCount);
                }
            }

            /// <summary>
            /// Caches the record definition.
            /// </summary>
            /// <param name="recDef">The recDef.</param>
            private void CacheRecordDefinition(TransformRecordDefinition recDef)
            {
                RecordId = recDef.RecordId;
                // These flags decide later whether messages and import status are written back to
                // each transaction.
                HasWarningField = recDef.HasField(GlobalResources.TFM_SYSTEM_FLD_WARNING_MSG);
                HasErrorField = recDef.HasField(GlobalResources.TFM_SYSTEM_FLD_ERROR_MSG);
                HasStatusField = recDef.HasField(GlobalResources.SAGE_200_IMPORT_STATUS_FLD);

                // OnErrorMessage stays null when the record has no such attribute.
                if (recDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_REC_ERR_MSG))
                {
                    OnErrorMessage = recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_REC_ERR_MSG);
                }
                // The counter is captured by the lambda below. The query runs once, through
                // ToList, so it starts at 1 for each record.
                int idx = 1;
                // Only fields whose log key parses as an integer are kept. That is why
                // Convert.ToInt32 below cannot fail on format.
                LogFields = recDef
                    .Where(fldDef => fldDef.HasAttribute(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY) && int.TryParse(fldDef.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY), out int _))
                    .Select(fldDef => new { fldDef.Name, LogKey = Convert.ToInt32(fldDef.AttributeByName(GlobalResources.XML_ATTR_LOG_DEF_FLD_LOGKEY)) })
                    .Where(item => item.LogKey != 0)
                    .OrderBy(item => item.LogKey)
                    .Where(element => element.LogKey == idx++)
                    .Select(item => item.Name).ToList();
            }
            /// <summary>
            /// Maps each counted event type to the field id used as a token in the summary text.
            /// </summary>
            private static readonly Dictionary<AuditEventType, string> _eventTranslations = new Dictionary<AuditEventType, string>
            {
                {AuditEventType.eEventError, GlobalResources.AUD_LOG_EVENT_ERRORS },
                {AuditEventType.eEventOnDelete, GlobalResources.AUD_LOG_EVENT_DELETED },
                {AuditEventType.eEventOnInsert, GlobalResources.AUD_LOG_EVENT_INSERTED },
                {AuditEventType.eEventOnProcess, GlobalResources.AUD_LOG_EVENT_PROCESSED },
                {AuditEventType.eEventOnUpdate, GlobalResources.AUD_LOG_EVENT_UPDATED },
                {AuditEventType.eEventWarning, GlobalResources.AUD_LOG_EVENT_WARNING }
            };
        }
    }
}

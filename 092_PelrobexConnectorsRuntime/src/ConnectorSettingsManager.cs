/*
 * Reads and writes connector settings lookup entries, keyed by a table key and an entry key, by
 * sending MediatR commands. Each call blocks on its command with AsyncHelpers.RunSync, so every
 * method is synchronous for its caller. RecordLastRun stores a last-run time pushed back by an
 * offset and formatted as text. UpdateEntry stores a main result plus up to ten extra results.
 * GetSimpleEntry reads back only the main result fetched by GetExtendedEntry.
 */
using MediatR;
using Pelrobex.Data.Repository.Lookups;
using Pelrobex.Utils.AsyncUtils;
using System;

namespace Pelrobex.Connectors.Runtime
{
    /// <summary>
    /// Provides a repository and logger of last run datestamps
    /// </summary>
    internal class ConnectorSettingsManager : IConnectorSettingsManager
    {
        /// <summary>
        /// The default date result format
        /// </summary>
        public const string DATE_FORMAT = "yyyy-MM-ddTHH:mm:ssZ";

        /// <summary>
        /// The default offset <see cref="RecordLastRun"/>
        /// </summary>
        public const int OFFSET_MINUTES = 15;

        /// <summary>
        /// Dispatcher used for both the update and the get commands.
        /// </summary>
        private readonly IMediator _mediator;

        /// <summary>
        /// Constructs an instance of the <see cref="ConnectorSettingsManager"/> class
        /// </summary>
        /// <param name="mediator">The MediatR dispatcher</param>
        public ConnectorSettingsManager(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <inheritdoc />
        public void RecordLastRun(string tableKey, string tableDescription, string entryKey,
                                  string entryDescription, DateTime lastRun,
                                  int offsetMinutes = OFFSET_MINUTES)
        {
            // The offset is subtracted before formatting: with the default 15, a last run at
            // 10:30:00 is stored as its date followed by T10:15:00Z. In this custom format T and Z
            // are literal characters, so the clock time is written as lastRun holds it, with no
            // time-zone conversion. A negative offset moves the stored time later, and zero leaves
            // it unchanged.
            string logEntry = lastRun.Subtract(TimeSpan.FromMinutes(offsetMinutes)).ToString(DATE_FORMAT);
            var cmd = new ConnectorSettingsEntryUpdateCommand(new ConnectorSettingsLookupEntry
            {
                TableKey = tableKey,
                TableDescription = tableDescription,
                EntryKey = entryKey,
                EntryDescription = entryDescription,
                SimpleResult = logEntry
            });

            // RunSync blocks until the send has completed, so the update has been handed off and
            // answered before this method returns.
            AsyncHelpers.RunSync(async () => await _mediator.Send(cmd));
        }

        /// <inheritdoc />
        public void UpdateEntry(string tableKey, string tableDescription, string entryKey,
                                string entryDescription, string result,
                                string? additionalResult1 = null,
                                string? additionalResult2 = null,
                                string? additionalResult3 = null,
                                string? additionalResult4 = null,
                                string? additionalResult5 = null,
                                string? additionalResult6 = null,
                                string? additionalResult7 = null,
                                string? additionalResult8 = null,
                                string? additionalResult9 = null,
                                string? additionalResult10 = null)
        {
            // All ten additional results are always included in the command, so any the caller
            // leaves out go through as null on the entry.
            var cmd = new ConnectorSettingsEntryUpdateCommand(new ConnectorSettingsLookupEntry
            {
                TableKey = tableKey,
                TableDescription = tableDescription,
                EntryKey = entryKey,
                EntryDescription = entryDescription,
                SimpleResult = result,
                AdditionalResult1 = additionalResult1,
                AdditionalResult2 = additionalResult2,
                AdditionalResult3 = additionalResult3,
                AdditionalResult4 = additionalResult4,
                AdditionalResult5 = additionalResult5,
                AdditionalResult6 = additionalResult6,
                AdditionalResult7 = additionalResult7,
                AdditionalResult8 = additionalResult8,
                AdditionalResult9 = additionalResult9,
                AdditionalResult10 = additionalResult10
            });

            AsyncHelpers.RunSync(async () => await _mediator.Send(cmd));
        }

        /// <inheritdoc />
        public string GetSimpleEntry(string tableKey, string entryKey)
        {
            // Same lookup as GetExtendedEntry; only its SimpleResult field is handed back.
            var resp = GetExtendedEntry(tableKey, entryKey);
            return resp.SimpleResult;
        }

        /// <inheritdoc />
        public ConnectorSettingsLookupEntry GetExtendedEntry(string tableKey, string entryKey)
        {
            // Sends a get command for the table and entry keys and waits synchronously for the
            // handler's entry.
            var cmd = new ConnectorSettingsLookupEntryGetCommand(tableKey, entryKey);
            return AsyncHelpers.RunSync(async () => await _mediator.Send(cmd));
        }
    }
}

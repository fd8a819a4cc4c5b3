/*
 * Declares a store of settings entries, each addressed by a table key and an entry key, with
 * descriptions supplied whenever an entry is written. Entries can be read back as a plain string
 * or as a ConnectorSettingsLookupEntry.
 */
using System;

namespace Pelrobex.Connectors
{
    public interface IConnectorSettingsManager
    {
        void RecordLastRun(string tableKey, string tableDescription, string entryKey, string entryDescription, DateTime lastRun, int offsetMinutes = 15);
        /// <summary>
        /// Takes one result plus up to ten further result strings, each defaulting to null.
        /// </summary>
        void UpdateEntry(string tableKey, string tableDescription, string entryKey, string entryDescription, string result,
                         string additionalResult1 = null,
                         string additionalResult2 = null,
                         string additionalResult3 = null,
                         string additionalResult4 = null,
                         string additionalResult5 = null,
                         string additionalResult6 = null,
                         string additionalResult7 = null,
                         string additionalResult8 = null,
                         string additionalResult9 = null,
                         string additionalResult10 = null);

        string GetSimpleEntry(string tableKey, string entryKey);

        ConnectorSettingsLookupEntry GetExtendedEntry(string tableKey, string entryKey);

    }
}

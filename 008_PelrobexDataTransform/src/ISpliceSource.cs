using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
    // Supplies the extra records that belong to each splice key.
    public interface ISpliceSource
    {
        /// <summary>
        /// The result is keyed by SpliceKey, one entry for each requested key that has an outcome.
        /// </summary>
        IDictionary<SpliceKey, SpliceResult> Fetch(SpliceKey[] keys, string[] fieldIds);
    }

    // The outcome of a splice fetch.
    public enum SpliceOutcome
    {
        /// <summary>
        /// Values start at 1, so a default of 0 is not a valid outcome.
        /// </summary>
        Success = 1,
        NoData = 2,
        Warning = 3
    }

    // Receives a record definition together with its field ids and values.
    public delegate void SpliceBaseRead(Pelrobex.JobDefinition.TransformRecordDefinition recDef,
                                        string[] fieldIds, object[] values);
}

/*
 * Carries one data set result as a WCF data contract: the JSON text, its progress, optional extra
 * info and a list of transform errors. The internal constructor fills these from a cache item and
 * turns any stored exception into a TransformProcessException.
 */
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Pelrobex.DataService
{
    [DataContract]
    public class DataSetResult
    {
        public DataSetResult(DataSetResultProgress progress)
        {
            this.ResultProgress = progress;
        }

        internal DataSetResult(DataCacheItem item, DataSetResultProgress progress)
        {
            this.JSONDataSet = item.JSONTransformData;
            this.ResultProgress = progress;

            if (item.Exception != null)
            {
                // Any other exception type is rewrapped from its message text alone, so its
                // original type, stack trace and inner exception are dropped, and JobId and
                // TransformHashCode stay null.
                TransformProcessException ex = item.Exception as TransformProcessException ?? new TransformProcessException(item.Exception.Message);
                AddTransformException(ex);
            }
        }

        [DataMember]
        public String JSONDataSet { get; internal set; }

        [DataMember]
        public DataSetResultProgress ResultProgress { get; internal set; }

        [DataMember]
        public String AdditionalInfo { get; internal set; }

        [DataMember]
        public List<TransformProcessException> ProcessErrors { get; internal set; }

        public void AddTransformException(TransformProcessException ex)
        {
            // ProcessErrors stays null until the first error is added, so a result with no errors
            // serializes a null list, not an empty one.
            if (ProcessErrors == null)
            {
                ProcessErrors = new List<TransformProcessException>();
            }

            ProcessErrors.Add(ex);
        }
    }
}

/*
 * Data shapes the data service passes around: a job request, a status response, a raw result
 * tagged with tenant and job, a dataset result holding its format, progress and any process
 * errors, and a per-transform status. Only DataSetResult is a data contract, so only its
 * DataMember properties take part in contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.InternalServices.DataService.Model
{
    public class DataServiceRequest
    {
        /// <summary>
        /// JobId and TransformHash start as empty strings rather than null, while JobDefinitionXml
        /// stays null until it is set.
        /// </summary>
        public string JobId { get; set; } = String.Empty;
        public string TransformHash { get; set; } = String.Empty;

        public string JobDefinitionXml { get; set; }

        public bool IsCancellationRequested { get; set; }
    }
    public class DataServiceResponse
    {
        public String? Message { get; set; }
        public bool Status { get; set; }
    }
    public class DataServiceResult
    {
        public string JobId { get; set; }
        public string TransformHash { get; set; }
        public int TenantId { get; set; }
        public object Data { get; set; }
        public string TransformDefinition { get; set; }
    }

    [DataContract]
    public class DataSetResult
    {
        [DataMember]
        public DataSetFormat DataSetFormat { get; set; }
        [DataMember]
        public string DataSet { get; set; }
        [DataMember]
        public DataSetResultProgress ResultProgress { get; set; }

        [DataMember]
        public string AdditionalInfo { get; set; }
       
        [DataMember]
        public List<TransformProcessException> ProcessErrors { get; set; }

        public void AddTransformException(TransformProcessException ex)
        {
            // The list is created when the first error is added, so ProcessErrors stays null for a
            // result with no errors unless it is assigned through its setter.
            ProcessErrors ??= new List<TransformProcessException>();
            ProcessErrors.Add(ex);
        }
    }

    public class TransformStatus
    {
        public string TransformHash { get; set; }
        public TransformStatusOptions Status { get; set; }
        public string Error { get; set; }

    }


}

/*
 * Carries a transform's outcome as a WCF data contract: the data set text and its format, a
 * progress state, extra information, and any errors added through AddTransformException.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Pelrobex.DataService.Model
{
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
            // The list stays null until the first error is added, so readers must allow for a null
            // ProcessErrors.
            if ( ProcessErrors == null)
            {
                ProcessErrors = new List<TransformProcessException>();
            }
            ProcessErrors.Add(ex);
        }
    }
}

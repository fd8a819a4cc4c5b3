using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Brings saved record XML up to the current data format before use.
    /// </summary>
    class DataConverter
    {
        /// <summary>
        /// There have been different versions of the xml data used within the
        /// transform factoryies so far, this ensure that the data is of the expected
        /// format, this includes the unhash code nodes. We use this as opposed to
        /// having code in the object persistence methods as they need to access data
        /// generically. This needs to go through a trinary test on every request to
        /// see if the version attrivute is == current value, in most cases this will
        /// already be the correct format
        /// </summary>
        /// <param name="tfmDef">the transform the data applies to</param>
        /// <param name="data">the data document to check</param>
        public static void CheckUpdateData(TransformDefinition tfmDef, ref XmlDocument data)
        {
            // A document without a root DATA node cannot be upgraded and is rejected.
            XmlNode dataNode = data.SelectSingleNode("/DATA");
            ExceptionExtensions.Check<TransformDataException>(dataNode != null, TransformDataRsrc.TRAN_FCTRY_NO_DATA_NODE);

            var ah = new AttributeHelper(dataNode);

            // A missing version attribute is treated as empty, which marks the oldest format.
            string sDataVersion = ah.HasAttribute(GlobalResources.XML_DATA_VERSION_ATTR) ?  ah.AttributeByName(GlobalResources.XML_DATA_VERSION_ATTR) : string.Empty;
            // The usual case is an already current document, which is returned untouched.
            if (sDataVersion != GlobalResources.XML_DATA_VERSION_CURRENT_VAL)
            {
                List<IDataConverter> converters = new List<IDataConverter>();
                // Only unversioned data has a converter; any other non-current version falls
                // through with no change.
                if (string.IsNullOrEmpty(sDataVersion) )
                {
                    converters.Add(new DataConverterV3_0());
                }

                foreach (var c in converters)
                {
                    // Each converter may return a new document, so data is reassigned through the
                    // ref parameter.
                    data = c.Convert(tfmDef, data);
                }
            }
        }
    }
}

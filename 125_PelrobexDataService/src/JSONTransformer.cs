/*
 * Turns an XML data result into a JSON string. The XML is parsed and paired with a transform
 * definition in a TransactionFactory, and its iterator is converted by
 * TransactionIteratorTransformer. The result is then serialized with Newtonsoft.Json.
 */
using System;
using System.IO;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Localisation =Pelrobex.Resources.DataServiceRsrc;
using Newtonsoft.Json;

namespace Pelrobex.DataService
{
    public class JSONTransformer
    {
        /// <summary>
        /// One serializer with default settings is shared by all calls.
        /// </summary>
        private static readonly JsonSerializer serializer = new JsonSerializer();

        public static string TransformJSONDataset(TransformDefinition tfmDef, string dataResult)
        {
            try
            {
                // Null or empty input is rejected before parsing. Like every failure below, it
                // surfaces as a JSONTransformerException that wraps the original error.
                if (string.IsNullOrEmpty(dataResult))
                {
                    throw new ArgumentException(Localisation.JSON_TRANSFORM_DATA_EMPTY, 
                        nameof(dataResult));
                }

                XmlDocument data = new XmlDocument();
                // Malformed text makes LoadXml throw an XmlException, which the catch also wraps.
                data.LoadXml(dataResult);
                TransactionFactory transactionFactory = new TransactionFactory(tfmDef, data);

                using (StringWriter textWriter = new StringWriter())
                {
                    using (JsonWriter jsonWriter = new JsonTextWriter(textWriter))
                    {
                        serializer.Serialize(
                            jsonWriter, 
                            TransactionIteratorTransformer.TransformToJSON(transactionFactory.CreateTransactionIterator()));
                        return textWriter.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new JSONTransformerException(
                    string.Format(Localisation.JSON_TRANSFORMER_EX, ex.Message), ex);
            }
        }
    }
}

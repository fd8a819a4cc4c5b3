/*
 * Turns an XML data result into JSON. The string is parsed as XML, a TransactionFactory combines
 * it with the transform definition and configuration services to build a transaction iterator, and
 * that iterator is serialized with TransactionIteratorJsonConverter. Any failure, including empty
 * input, is rethrown as a JSONTransformerException that wraps the original exception.
 */
using Pelrobex.Data.Transform;
using Pelrobex.InternalServices.DataService.Exceptions;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml;


namespace Pelrobex.InternalServices.DataService.Utils
{
    public class JSONTransformer
    {
        public static string TransformJSONDataset(TransformDefinition tfmDef, string dataResult, ConfigurationServices configurationServices)
        {

            try
            {
                if (string.IsNullOrEmpty(dataResult))
                {
                    // This ArgumentException is caught below, so callers only see it as the inner
                    // exception of a JSONTransformerException.
                    throw new ArgumentException(DataServiceRsrc.JSON_TRANSFORM_DATA_EMPTY, nameof(dataResult));
                }
                var xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(dataResult);
                var transactionFactory = new TransactionFactory(tfmDef, xmlDoc, configurationServices);
                var transactionIterator = transactionFactory.CreateTransactionIterator();
                return JsonSerializer.Serialize(transactionIterator, _serializerOptions.Value);
            }
            catch (Exception ex)
            {
                throw new JSONTransformerException(String.Format(DataServiceRsrc.JSON_TRANSFORMER_EX, ex.Message), ex);
            }
        }

        private static JsonSerializerOptions SerializerOptions()
        {
            var jsonOptions = new JsonSerializerOptions { };

            jsonOptions.Converters.Add(new TransactionIteratorJsonConverter());
            return jsonOptions;
        }

        /// <summary>
        /// The options are created on first use and reused for every later call, and Lazy's default
        /// mode makes that creation thread-safe.
        /// </summary>
        static Lazy<JsonSerializerOptions> _serializerOptions = new Lazy<JsonSerializerOptions>(() => { return SerializerOptions(); });


    }
}

/*
 * Wraps a JSON web-service response so values can be read by a dot path. Initialise has to run
 * first, because it parses the text into the token tree that GetResult searches; GetResult then
 * returns the value of a matching property, or null.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Resources;
using Pelrobex.Utils.Xml;
using System;

namespace Pelrobex.Connectors.Acumatica.Lookup
{
    internal class JSONResult : IWebserviceResult
    {
        private JToken _resultToken;

        public void Initialise(string resultData)
        {
            try
            {
                _resultToken = JToken.Parse(resultData);
            }
            catch (Exception e)
            {
                // Any parse failure comes out as an AcumaticaException that names the JSON content
                // type and carries the parser's own message.
                throw new AcumaticaException(string.Format(AcumaticaRsrc.WS_LOOKUP_COULD_NOT_PARSE, ResourceEnumConverter.ConvertToString(HttpContentType.eJSON), Environment.NewLine, e.Message));
            }
        }

        public object GetResult(string queryPath)
        {
            try
            {
                var queryResult = JSONParser.GetToken(_resultToken as JContainer, queryPath);
                // Only a JProperty yields a value; any other kind of match gives null, so a caller
                // holding several page results can go on to the next one.
                if (queryResult != null && queryResult is JProperty)
                {
                    return JSONHelper.ValueFromProperty(queryResult as JProperty, true);
                }
                return null;
            }
            catch (Exception e)
            {
                throw new AcumaticaException(string.Format(AcumaticaRsrc.WS_LOOKUP_INVALID_QUERY_PATH, queryPath, Environment.NewLine, e.Message));
            }
        }
    }
}

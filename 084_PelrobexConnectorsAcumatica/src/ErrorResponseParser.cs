/*
 * Turns an Acumatica error response body into readable "name - value" lines joined by newlines.
 * Text that does not begin with a brace is returned as is. A JSON object whose first property is
 * "id" is treated as a returned record and searched for per-field "error" entries. Any other
 * object has each of its properties printed.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Text;

namespace Pelrobex.Connectors.Acumatica
{
    internal class ErrorResponseParser
    {
        public static string GetErrors(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return string.Empty;
            }

            var parsedResponse = new StringBuilder();

            
            // Only the first character is checked, so text with leading whitespace is also
            // returned unchanged.
            if (message[0] != '{') // Special case when an empty JSON object was not assigned to the message
            {
                return message;
            }

            var responseObject = JObject.Parse(message);

            var firstProperty = responseObject.Properties().FirstOrDefault();
            if (firstProperty?.Name == "id")
            {
                ParseInlinedDataResponseObject(parsedResponse, responseObject);
            }
            else
            {
                ParseSimpleResponseObject(parsedResponse, responseObject);
            }

            return parsedResponse.ToString();
        }

        private static void ParseSimpleResponseObject(StringBuilder parsedResponse, JObject response)
        {
            // For example, {"message":"Bad","stackTrace":"..."} gives "message - Bad"; the stack
            // trace is dropped whatever the case of its name.
            foreach (var property in response.Properties().Where(p => p.Name.ToLowerInvariant() != "stacktrace"))
            {
                if (parsedResponse.Length > 0)
                {
                    parsedResponse.Append(Environment.NewLine);
                }
                parsedResponse.Append(property.Name + " - " + property.Value);
            }
        }

        private static void ParseInlinedDataResponseObject(StringBuilder parsedResponse, JObject responseObject)
        {
            foreach (var property in responseObject.Properties())
            {
                // An object that holds further objects is descended into; only objects without
                // nested objects report their own "error".
                if (property.Value is JObject jObject)
                {
                    //it is a complex object that could be nested, parse it as well
                    if (IsNestedObject(jObject))
                    { 
                        ParseInlinedDataResponseObject(parsedResponse, jObject);
                    }
                    else if (property.Value.HasValues && property.Value["error"] != null)
                    {
                        //this is a response for the actual record
                        if (parsedResponse.Length > 0)
                        {
                            parsedResponse.Append(Environment.NewLine);
                        }
                        // For example, {"id":"1","CustomerID":{"value":"C1","error":"Not found"}}
                        // gives "CustomerID - Not found".
                        parsedResponse.Append(property.Name + " - " + property.Value["error"]);
                    }
                }

                if (property.Value is JArray jArray)
                {
                    // Each array element is walked the same way, so errors on detail records
                    // appear in property order alongside those of the parent.
                    foreach (JObject item in jArray)
                    {
                        ParseInlinedDataResponseObject(parsedResponse, item);
                    }
                }
            }
        }

        private static bool IsNestedObject(JObject responseObject)
        {
            return responseObject.Properties().Any(property => property.Value is JObject);
        }
    }
}

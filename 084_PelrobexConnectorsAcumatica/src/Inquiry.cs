/*
 * Decides whether an Acumatica entity is an inquiry rather than a writable entity, working either
 * from a JSON schema sample or from an OpenAPI path. A fixed list of entity names counts as
 * inquiries outright. Otherwise the code looks for a result array with a standard name, for an
 * entity name containing "inquiry", or for an array whose name starts like the entity name and
 * ends in "Details". GetInquiryResultsPropertyName separately names the results array of an
 * inquiry schema.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.OpenApi.Models;
using Newtonsoft.Json.Linq;

namespace Pelrobex.Connectors.Acumatica
{
    internal class Inquiry
    {
        public static bool IsEntityInquiry(JObject schemaJObject, string entityName)
        {
            if (CheckExceptionalInquiries(entityName))
            {
                return true;
            }

            return CheckEntityIsInquiry(schemaJObject, entityName);
        }

        /// <summary>
        /// Returns the first top-level property whose value is a JSON array, in document order.
        /// Nested arrays are not searched, and a schema without any top-level array throws.
        /// </summary>
        public static string GetInquiryResultsPropertyName(JObject schemaJObject)
        {
            foreach (JToken token in schemaJObject.Children())
            {
                JProperty property = token as JProperty;
                if (property.Value is JArray)
                {
                    return property.Name;
                }
            }

            throw new Exception("Could not find Results array for Inquiry");
        }
        /// <summary>
        /// The key is an OpenAPI path that starts with a slash, such as "/AccountInquiry". The POST
        /// lookup uses First, so the path must offer POST or this call throws.
        /// </summary>
        public static bool IsInquiry(KeyValuePair<string, OpenApiPathItem> path)
        {            
            if (CheckExceptionalInquiries(path.Key.Substring(1)))
            {
                return true;
            }
            OpenApiOperation operation = path.Value.Operations.First(o => o.Key == OperationType.Post).Value;
            bool isInquiry = false;
            
            if (operation != null)
            {
                OpenApiResponse response = operation.Responses
                    .FirstOrDefault(r => r.Key == "200").Value;

                if (response != null)
                {
                    // This is the length of the lowercased key with "inquiry" or "inquiries"
                    // removed, less two. For "/AccountInquiry" the stripped key "/account" is 8
                    // long, giving 6, so the prefix taken below is "Accoun".
                    int substringToIdx = path.Key.ToLower().Replace("inquiry","").Replace("inquiries","").Length - 2;
                    string itemNameFirstPart = path.Key.Substring(1, substringToIdx);
                    
                    OpenApiMediaType mediaType = response.Content
                        .FirstOrDefault(m => m.Key == "application/json").Value;

                    IEnumerable<KeyValuePair<string, OpenApiSchema>> properties = mediaType.Schema.AllOf
                        .FirstOrDefault(a => a.Reference == null).Properties
                        .Where(a => a.Value.Type == "array");

                    // When nothing matches, FirstOrDefault yields a default pair whose Key is
                    // null. That null lets the ?? below fall back to the prefix-plus-"Details"
                    // rule.
                    string resultsPropertyName = properties
                        .Where(a => a.Key.Equals("Results") || a.Key.Equals("Result"))
                        .FirstOrDefault().Key;

                    resultsPropertyName = resultsPropertyName ?? properties
                        .Where(a => a.Key.StartsWith(itemNameFirstPart) && a.Key.EndsWith("Details"))
                        .FirstOrDefault().Key;

                    isInquiry = resultsPropertyName != null;
                    // A path whose name contains "inquiry", in any case, counts even when no
                    // result array was found.
                    isInquiry = isInquiry || path.Key.Substring(1).ToLower().Contains("inquiry");
                }
            }

            return isInquiry;
        }

        /// <summary>
        /// Walks the values of the top-level properties and tests the path of each object or array
        /// value as a result-array name. It returns at the first match.
        /// </summary>
        private static bool CheckEntityIsInquiry(JToken tokenItem, string entityName)
        {
            bool result = false;
            var children = tokenItem.Children();

            foreach (var token in children.Children())
            {
                // Only check nested (hence non entity itself) objects and arrays.
                // Entity itself does have same name itself and will give false positive result 
                if (!result && (token.Type == JTokenType.Array 
                    || token.Type == JTokenType.Object))
                {
                    string itemName = token.Path;
                    result = CheckInquiryArrayName(itemName, entityName);
                    if (result)
                        return result;
                }
            }
            return result;
        }
        
        private static bool CheckInquiryArrayName(string itemName, string entityName)
        {
            string[] arrayPropertyNames = new string[] {
                "Results",
                "Result",
                "Records"
            };

            // Standard result set array
            bool result = arrayPropertyNames.Contains(itemName);

            // Not a standard array - Additional checks

            if (!result)
            {
                // Has 'Inquiry' in entityname
                if (entityName.ToLower().Contains("inquiry") || entityName.ToLower().Contains("inquiry"))
                {
                    return true;
                }

                // Uses the same prefix length as IsInquiry. For entity "AccountBalance" it is 12,
                // so an array "AccountBalanceDetails" matches on "AccountBalan", compared
                // case-insensitively, plus the "Details" ending.
                int substringToIdx = entityName.ToLower().Replace("inquiry", "").Replace("inquiries", "").Length - 2;
                if (itemName.Length >= substringToIdx)
                {
                    // Get first part of result set array
                    string itemNameFirstPart = itemName.Substring(0, substringToIdx);

                    // Matches both ends of entity name
                    result = itemNameFirstPart.ToLower().Equals(entityName.Substring(0, substringToIdx).ToLower()) && itemName.EndsWith("Details");
                }
            }
            return result;
        }

        private static bool CheckExceptionalInquiries(string entityName)
        {
            // These entities are also inquiries, but do not have array property for results
            string[] exceptionalInquiries = new string[] {
                "Budget",
                "ItemSalesCategory",
                "ProjectBilling",
                "LaborCostRate"
            };

            // This is an exact, case-sensitive match, so these names count as inquiries whatever
            // their schema holds.
            return exceptionalInquiries.Contains(entityName);
        }
    }
}

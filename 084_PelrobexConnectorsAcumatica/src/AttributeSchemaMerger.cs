/*
 * Lists the attribute ids that apply to one Acumatica entity. It reads the attribute definitions
 * inquiry and keeps only the details whose type names that entity or an entity mapped onto it.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.Acumatica
{
    public class AttributeSchemaMerger
    {
        public static List<string> CreateAttributeFields(SystemConnectorDTO systemConnector, string entity)
        {
            var url = "Attributes?$expand=AttributesDetails";
            var attributeDefinitions = AcumaticaSchemaProvider.GetInquiry(systemConnector, url);

            var attributes = new List<string>();
            var matchingQuery = JObject.Parse(attributeDefinitions);
            var attributeDetails = (JArray)matchingQuery["AttributesDetails"];

            foreach (var attributeDetail in attributeDetails.Children())
            {
                var type = GetPropertyValue(attributeDetail, "Type");

                if (type != string.Empty)
                {
                    // Keeps the text after the last dot, e.g. "A.B.InventoryItem" gives
                    // "InventoryItem"; with no dot, LastIndexOf returns -1 and the whole type is
                    // kept.
                    var typeFormattedToMatchAcumaticaEntity = type.Substring(type.LastIndexOf(".") + 1);
                    if (TypeMatchesEntity(entity, typeFormattedToMatchAcumaticaEntity))
                    {
                        var id = GetPropertyValue(attributeDetail, "AttributeID");
                        if (id != string.Empty) attributes.Add(id);
                    }
                }
            }

            // Several details can name the same attribute id, so duplicates are removed.
            return attributes.Distinct().ToList();
        }

        private static string GetPropertyValue(JToken attributeDetail, string propertyName)
        {
            // Each detail field is an object whose "value" holds the text; a missing property
            // gives the empty string, which the caller treats as absent.
            var attributeIdProperty = attributeDetail.Children()
                .FirstOrDefault(a => ((JProperty)a).Name.Equals(propertyName)) as JProperty;
            return (attributeIdProperty != null ? ((JObject)attributeIdProperty.Value)["value"].ToString() : string.Empty);
        }

        private static bool TypeMatchesEntity(string entity, string type)
        {
            // Besides an exact, case-sensitive match, the StockItem entity also takes
            // InventoryItem attributes and CustomerLocation takes Customer attributes.
            return type.Equals(entity)
                   || (type.Equals("InventoryItem") &&
                       entity.Equals("StockItem"))
                   || (type.Equals("Customer") &&
                       entity.Equals("CustomerLocation"));
        }
    }
}

/*
 * Prepares a transform definition for reading, in place. It parses the import id and fetches the
 * entity's ad hoc schema, then picks one of three read setups: an inquiry POST, a steppable read
 * or a plain read. After that it sets the read URL from ReadUrlGenerator and assigns relative JSON
 * paths to all fields of the record tree. Field paths follow the same rules as the push
 * transposer, except that attribute fields select their array element by AttributeID and fields
 * get no export or return attributes.
 */
using System.Linq;

using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.JobDefinition;
using Newtonsoft.Json.Linq;

namespace Pelrobex.Connectors.Acumatica
{
    internal class ReadDataTransposer
    {
        /// <summary>
        /// The "importid" option must hold a descriptor string that EntityDescriptor.Parse accepts;
        /// the definition is changed and the same instance returned.
        /// </summary>
        public static TransformDefinition Transpose(TransformDefinition transformDef, bool isSteppable, SystemConnectorDTO systemConnectorDTO)
        {
            var importId = transformDef.Options.GetProperty("importid");
            var importDescriptor = EntityDescriptor.Parse(importId);

            var topRecordDef = transformDef.TopRecordDefinition;
           
            // The transform id is passed to the schema lookup as the third argument.
            var schemaObject = AcumaticaSchemaProvider.GetAdhocSchema(importDescriptor.Entity, systemConnectorDTO, transformDef.TransformId);
            
            var isInquiry = Inquiry.IsEntityInquiry(schemaObject, importDescriptor.Entity);
            // adHoc api uses a different POST based call
            // Inquiry reads POST an empty JSON body, and rows are read from the array named by the
            // results property.
            if (importDescriptor.IsEntityInquiry || isInquiry)
            {
                // The results property name becomes both the initial read path, for example
                // "/Results", and the inquiryExpand option. The inquiry branch takes precedence
                // over isSteppable.
                var inquiryName = Inquiry.GetInquiryResultsPropertyName(schemaObject);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/" + inquiryName);
                transformDef.Options.SetProperty("INQ", bool.TrueString);
                transformDef.Options.SetProperty("inquiryExpand", inquiryName);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_TEMPLATE, "{}");
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_READ_POST_OP, ((int)HttpVerb.ePost).ToString());
            } else if (isSteppable)
            {
                // For steppable reads, the generated URL goes on the top record's insert URL
                // attribute, and reading starts at "/id".
                var postQueryString = ReadUrlGenerator.GenerateUrlForSteppableRequest(transformDef);
                topRecordDef.SetAttribute(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, postQueryString);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/id");
            }
            else
            {
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/");
            }
            // The choice depends on isSteppable alone, even for inquiries, and sets the
            // definition-level insert URL, which is separate from the top record's attribute set
            // above.
            var url = isSteppable ? ReadUrlGenerator.GenerateSeedListForSteppable(transformDef) : ReadUrlGenerator.GenerateUrlForNonSteppable(transformDef);
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, url);
            
            TransposeFields(topRecordDef);

            return transformDef;
        }
        private static void TransposeFields(TransformRecordDefinition recordDefinition)
        {
            // The rules are applied in the same order as for writes, and the first match wins. For
            // example, "Main.Address.City" gives "Main/Address/City/value" and "Details.rowNumber"
            // gives "Details/rowNumber".
            foreach (TransformRecordField fieldDefinition in recordDefinition)
            {
                string fieldName = fieldDefinition.Name;
                if (IsUnnestedField(fieldName))
                {
                    SetFieldJPath(fieldDefinition, fieldName);
                }
                else if (fieldDefinition.HasAttribute("customType") && !string.IsNullOrEmpty(fieldDefinition.AttributeByName("customType")))
                {
                    var customReference = fieldDefinition.AttributeByName("customReference");
                    string jPath = GetJPathForCustomField(customReference);
                    SetFieldJPath(fieldDefinition, jPath);
                }
                else if (fieldDefinition.HasAttribute("hasAttribute") && !string.IsNullOrEmpty(fieldDefinition.AttributeByName("hasAttribute")))
                {
                    var attributeReference = fieldDefinition.AttributeByName("hasAttribute");
                    string jPath = GetJPathForAttributeField(attributeReference);
                    SetFieldJPath(fieldDefinition, jPath);
                }
                else if (!(fieldName.IndexOf('.') < 0))
                {
                    var splits = fieldName.Split('.');
                    var dataRef = splits.Length - 1;
                    // When the last segment is id or rowNumber, no "/value" suffix is added.
                    string valueLocation = IsUnnestedField(splits[dataRef]) ? string.Empty : "/value";
                    var nestedJPath = splits[0];
                    for (int i = 1; i < dataRef; i++)
                    {
                        nestedJPath = $"{nestedJPath}/{splits[i]}";
                    }
                    nestedJPath = $"{nestedJPath}/{splits[dataRef]}{valueLocation}";
                    SetFieldJPath(fieldDefinition, nestedJPath);
                }
                else
                {
                    string jPath = fieldDefinition.Name + "/value";
                    SetFieldJPath(fieldDefinition, jPath);
                }
            }

            foreach (TransformRecordDefinition childRecordDefinition in recordDefinition.ChildrenRecords)
            {
                // Each child record is read from the element named by its record id, and its
                // fields are resolved relative to it.
                childRecordDefinition.SetAttribute("xpath", childRecordDefinition.RecordId);
                TransposeFields(childRecordDefinition);
            }
        }
        
        private static void SetFieldJPath(TransformRecordField fieldDefinition, string fieldJPath)
        {
            // Reads set only a relative path, with no export or return attributes.
            fieldDefinition.SetAttribute("xpath", fieldJPath);
            fieldDefinition.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, bool.TrueString);
        }
        private static readonly string[] UNNESTED_FIELDS = { "id", "rowNumber" };

        private static bool IsUnnestedField(string fieldName) => UNNESTED_FIELDS.Contains(fieldName);

        /// <summary>
        /// Drops everything up to and including the first slash and uses the two dot-separated
        /// parts. For example, "Tab/Doc.UsrNote" gives "custom/Doc/UsrNote/value". Without a dot,
        /// splits[1] throws IndexOutOfRangeException.
        /// </summary>
        private static string GetJPathForCustomField(string customFieldReference)
        {
            var indexOfSlash = customFieldReference.IndexOf('/');
            if (indexOfSlash >= 0)
            {
                customFieldReference = customFieldReference.Substring(indexOfSlash + 1);
            }

            var splits = customFieldReference.Split('.');
            return $"custom/{splits[0]}/{splits[1]}/value";
        }


        /// <summary>
        /// Selects the element of the Attributes array whose AttributeID value equals the name. For
        /// example, "Color" gives "Attributes[AttributeID/value='Color']/Value/value".
        /// </summary>
        private static string GetJPathForAttributeField(string attributeFieldName) =>
            $"Attributes[AttributeID/value='{attributeFieldName}']/Value/value";
    }
}

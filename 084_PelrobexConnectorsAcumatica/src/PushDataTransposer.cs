/*
 * Turns a transform definition into a write definition in place. It first sets the writer and HTTP
 * options, then walks the record tree and gives every field an export flag and a relative JSON
 * path. That same path is used to write the field and to read it back from the response. A field's
 * path comes from its dotted name or from its customType and hasAttribute attributes, and each
 * child record's path is its record id.
 */
using System.Linq;

using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;

namespace Pelrobex.Connectors.Acumatica
{
    internal class PushDataTransposer
    {
        /// <summary>
        /// Changes the given definition and returns that same instance. TopRecordDefinition must be
        /// set, because it is read for the commit option.
        /// </summary>
        public static TransformDefinition Transpose(TransformDefinition transformDef)
        {
            transformDef.TransformType = TransformTypes.eWrite;

            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT, "/Outer");
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_WRITER_COMMIT_OPT, transformDef.TopRecordDefinition.RecordId);
            transformDef.Options.SetProperty(GlobalResources.JSON_WRITER_OMIT_OUTER_STRUCTURE, bool.TrueString);
            // Both inserts and updates are sent as POST, with an empty update URL; records are
            // matched on the "id" field.
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_INSERT_OP, ((int)HttpVerb.ePost).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_URL, "");
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_URL_UPDATE_OP, ((int)HttpVerb.ePost).ToString());
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_UPDATE_FIELD, "id");
            transformDef.Options.SetProperty("rewrite", ((int)WriterRewriteType.SequentialText).ToString());
            transformDef.Options.SetProperty("returnpath", "/");
            // The insert URL is copied from the value held under the SYS_CONNECT_TRAN_TYPE_OPT
            // option.
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL, transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT));

            TransformRecordDefinition topRecordDef = transformDef.TopRecordDefinition;
            TransposeFields(topRecordDef);

            return transformDef;
        }
        private static void TransposeFields(TransformRecordDefinition recordDefinition)
        {
            // The first matching rule sets each field's path. For example, "id" gives "id",
            // "Amount" gives "Amount/value", "Main.Address.City" gives "Main/Address/City/value",
            // and "Details.id" gives "Details/id".
            foreach (TransformRecordField fieldDefinition in recordDefinition)
            {
                var fieldName = fieldDefinition.Name;
                // unnested fields
                if (IsUnnestedField(fieldName))
                {
                    // This check comes before the custom and attribute checks, so a field named id
                    // or rowNumber always gets its bare name as path.
                    SetFieldJPath(fieldDefinition, fieldName);
                }
                else if (fieldDefinition.HasAttribute("customType") &&
                            !string.IsNullOrEmpty(fieldDefinition.AttributeByName("customType")))
                {
                    var customReference = fieldDefinition.AttributeByName("customReference");
                    string jPath = GetJPathForCustomField(fieldDefinition.Name, customReference);
                    SetFieldJPath(fieldDefinition, jPath);
                }
                else if (fieldDefinition.HasAttribute("hasAttribute") &&
                         !string.IsNullOrEmpty(fieldDefinition.AttributeByName("hasAttribute")))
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
                // Each child record's path is its record id, and its fields are resolved relative
                // to it; the recursion reaches every level of the tree.
                childRecordDefinition.SetAttribute("xpath", childRecordDefinition.RecordId);
                TransposeFields(childRecordDefinition);
            }
        }
        
        /// <summary>
        /// The same path serves as the write location and as the return location, and both are
        /// marked relative; the field is also flagged for export.
        /// </summary>
        private static void SetFieldJPath(TransformRecordField fieldDefinition, string fieldJPath)
        {
            fieldDefinition.SetAttribute(GlobalResources.XML_ATTR_WRITER_EXPORT_FLD, bool.TrueString);
            fieldDefinition.SetAttribute("xpath", fieldJPath);
            fieldDefinition.SetAttribute(GlobalResources.XML_ATTR_XML_READ_REL_PATH, bool.TrueString);
            fieldDefinition.SetAttribute("returnpath", fieldJPath);
            fieldDefinition.SetAttribute("returnisrel", bool.TrueString);
        }
        /// <summary>
        /// These names hold bare values in the JSON and have no "/value" wrapper.
        /// </summary>
        private static readonly string[] UNNESTED_FIELDS = { "id", "rowNumber" };

        private static bool IsUnnestedField(string fieldName)
        {
            return UNNESTED_FIELDS.Contains(fieldName);
        }
        /// <summary>
        /// Drops everything up to and including the first slash, then checks that exactly two
        /// dot-separated parts remain. For example, "Tab/Doc.UsrNote" gives
        /// "custom/Doc/UsrNote/value".
        /// </summary>
        private static string GetJPathForCustomField(string fieldId, string customFieldReference)
        {
            var indexOfSlash = customFieldReference.IndexOf('/');
            if (indexOfSlash >= 0)
            {
                customFieldReference = customFieldReference.Substring(indexOfSlash + 1);
            }

            var splits = customFieldReference.Split('.');
            ExceptionExtensions.Check<System.Exception>(splits.Length == 2, "Error when deferencing custom field {1} for reference {2}", fieldId, customFieldReference);
            return $"custom/{splits[0]}/{splits[1]}/value";
        }


        private static string GetJPathForAttributeField(string attributeFieldName)
        {
            return $"Attributes[]/value";
        }

    }
}

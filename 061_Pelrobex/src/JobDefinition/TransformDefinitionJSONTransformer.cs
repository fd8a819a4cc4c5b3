/*
 * Serializes a transform definition into a Newtonsoft JSON object. ToJSON writes the transform's
 * id and hash, then hands the top record definition to ConvertRecordDefinition, which recurses
 * through GetChildren so the nested JSON mirrors the record tree. GetFields turns each record's
 * fields into an array, looking up each field's JSON id through a TransformRecordFieldMap built
 * for that record. The constants are the property names used in the output.
 */
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Pelrobex.JobDefinition
{
    public static class TransformDefinitionJSONTransformer
    {
        public const string TFM_ID_PROPERTY = "transformId";
        public const string TFM_HASH_PROPERTY = "transformHash";
        public const string TFM_TOP_REC_DEF_PROPERTY = "topRecDef";
        public const string REC_ID_PROPERTY = "recordId";
        public const string REC_HASH_PROPERTY = "recordHash";
        public const string REC_FIELDS_PROPERTY = "fields";
        public const string REC_CHILDREN_PROPERTY = "children";
        public const string FLD_ID_PROPERTY = "fieldId";
        public const string FLD_HASH_PROPERTY = "fieldHash";
        public const string FLD_JSON_ID_PROPERY = "jsonId";
        public const string FLD_TYPE_PROPERTY = "type";

        public static JObject ToJSON(this TransformDefinition tfmDef)
        {
            var root = new JObject();
            root.Add(new JProperty(TFM_ID_PROPERTY, tfmDef.TransformId));
            root.Add(new JProperty(TFM_HASH_PROPERTY, tfmDef.HashCode));
            root.Add(new JProperty(TFM_TOP_REC_DEF_PROPERTY, ConvertRecordDefinition(tfmDef.TopRecordDefinition)));
            return root;
        }

        /// <summary>
        /// A null record yields an empty object rather than null, so a transform with no top record
        /// still serializes, with an empty topRecDef.
        /// </summary>
        private static JObject ConvertRecordDefinition(TransformRecordDefinition recDef)
        {
            var jsonRecordDef = new JObject();
            if (recDef == null)
            {
                return jsonRecordDef;
            }

            jsonRecordDef.Add(new JProperty(REC_ID_PROPERTY, recDef.RecordId));
            jsonRecordDef.Add(new JProperty(REC_HASH_PROPERTY, recDef.HashCode));
            jsonRecordDef.Add(new JProperty(REC_FIELDS_PROPERTY, GetFields(recDef)));
            // The children property is written only when the record has children; a leaf record
            // has recordId, recordHash and fields but no children key.
            if (recDef.ChildrenRecords.Count > 0)
            {
                jsonRecordDef.Add(new JProperty(REC_CHILDREN_PROPERTY, GetChildren(recDef)));
            }
            return jsonRecordDef;
        }
        private static JArray GetChildren(TransformRecordDefinition recDef)
        {
            // Results are typed as object[] so the JArray params constructor takes each converted
            // child as its own element.
            object[] transformed = recDef.ChildrenRecords.Select(
                (TransformRecordDefinition childDef) =>
                {
                    return ConvertRecordDefinition(childDef);
                }
            ).ToArray();
            return new JArray(transformed);
        }
        private static JArray GetFields(TransformRecordDefinition recDef)
        {
            var jsonFields = new JArray();
            var fieldMap = new TransformRecordFieldMap(recDef);
            foreach (TransformRecordField tfmRecField in recDef)
            {
                // Fields are emitted in the record's enumeration order; fieldId is the field name
                // and type is the text of the field's Type.
                string jsonId = fieldMap.GetValue(tfmRecField.Name);
                var jsonField = new JObject();
                jsonField.Add(new JProperty(FLD_ID_PROPERTY, tfmRecField.Name));
                jsonField.Add(new JProperty(FLD_HASH_PROPERTY, tfmRecField.HashCode));
                jsonField.Add(new JProperty(FLD_JSON_ID_PROPERY, jsonId));
                jsonField.Add(new JProperty(FLD_TYPE_PROPERTY, tfmRecField.Type.ToString()));
                jsonFields.Add(jsonField);
            }
            return jsonFields;
        }
    }
}

/*
 * Specialises the JSON writer so that fields carrying a non-empty hasAttribute attribute are
 * written as attribute entries instead of plain values. All other fields fall through to the base
 * writer unchanged.
 */
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.Acumatica
{
    public class AcumaticaJsonWriter : JSONWriter
    {
        public AcumaticaJsonWriter() : base()
        {
        }

        protected override void WriteValueToNode(Transaction transaction, FieldWriteModel fieldModel, bool fieldSet,
            object fieldNode, MergeNodeAction mergeAction)
        {
            var fld = transaction.Definition.FieldByName(fieldModel.FieldName);
            if (fld.HasAttribute("hasAttribute") &&
                !string.IsNullOrEmpty(fld.AttributeByName("hasAttribute")))
            {
                // An unset field uses its default value, and a null value becomes JSON null.
                var value = fieldSet ? transaction.GetValue(fieldModel.FieldName) : fieldModel.DefaultValue;
                var fieldValue = value == null ? JValue.CreateNull() : Converter.ConvertFrom(fieldModel.FieldType, value);

                var attName = fld.AttributeByName("hasAttribute");
                var attributeId = new JProperty("value", attName);
                var attributeIdObject = new JObject(attributeId);
                var attribute = new JProperty("AttributeID", attributeIdObject);
                var fieldVal = new JProperty("value", fieldValue);
                var valueObject = new JObject(fieldVal);
                var valueProperty = new JProperty("Value", valueObject);
                // Example: attribute COLOR with value Red produces
                // {"AttributeID":{"value":"COLOR"},"Value":{"value":"Red"}}.
                var obj = new JObject
                {
                    attribute,
                    valueProperty
                };

                var currentNode = (JToken) fieldNode;

                // When the target node already holds content, the entry is inserted into the
                // node's parent instead, so it goes into the enclosing container.
                if (currentNode.HasValues)
                    currentNode = currentNode.Parent;

                JSONHelper.InsertNode(currentNode as JContainer, obj, mergeAction, false);
            }
            else
            {
                base.WriteValueToNode(transaction, fieldModel, fieldSet, fieldNode, mergeAction);
            }
        }
    }
}

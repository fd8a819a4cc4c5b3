/*
 * Presents a TransformRecordField's XML attributes as a DynamicField that has no table and field
 * number 0. The constructor fills each setup value from its attribute when that attribute is
 * present. Otherwise it uses a default: enabled true, the field's own Name, an empty definition
 * and eStringFld. Save writes the four values back to the field as attributes.
 */
using System;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class TransformRecordFieldDynamicField : DynamicField
    {
        private readonly TransformRecordField _fieldDef;

        public TransformRecordFieldDynamicField(TransformRecordField fieldDef)
        {
            _fieldDef = fieldDef;

            TableId = string.Empty;
            FieldId = 0;
            InternalFieldId = GenerateFieldIdFld(FieldId);
            // Converter.ConvertTo<bool> parses the attribute text, and a missing attribute means
            // enabled.
            IsEnabled = fieldDef.Attributes.HasAttribute("enabled") ? Converter.ConvertTo<bool>(fieldDef.Attributes.AttributeByName("enabled")) : true;

            FormattedName = fieldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_FORMAT_NAME) 
                                    ? fieldDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_FORMAT_NAME) 
                                    : fieldDef.Name;
            FieldDefinition = fieldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN) 
                                    ? _fieldDef.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN) : string.Empty;

            // The type attribute holds the enum text, which is converted here. Without the
            // attribute, the field is treated as a string field.
            FieldType = fieldDef.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE) 
                                    ? Converter.ConvertTo<DynamicFieldType>(_fieldDef.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE)) 
                                    : DynamicFieldType.eStringFld;
        }

        public override void Save()
        {
            _fieldDef.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_DEFN, FieldDefinition);
            // The type is stored as its int value, which the constructor converts back into the
            // enum.
            _fieldDef.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_TYPE, (int)FieldType);
            _fieldDef.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_ENABLED, IsEnabled);
            _fieldDef.SetAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_FORMAT_NAME, FormattedName);
        }
    }
}

/*
 * Chooses the concrete UIControl for a dynamic field type, and writes a control's setup back into
 * a DynamicField. Both GenerateUIInstance overloads map the same seven field types to the same
 * control classes. One overload passes the stored field setup to the constructor and the other
 * passes only the type; any other type gives null. PersistUIControlSetup copies the control's id,
 * enabled flag, name, type and serialized definition onto the field and then calls its Save. For
 * the field classes in this document, Save writes into a grid record or into XML attributes.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class DynamicUIFactory
    {
        public static UIControl GenerateUIInstance(DynamicField fieldSetup)
        {
            // The stored FieldType picks the class, and the whole setup goes to the constructor so
            // that the control starts from saved values.
            switch (fieldSetup.FieldType)
            {
                case DynamicFieldType.eNumericFld:
                {
                    return new NumericTextBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.eStringFld:
                {
                    return new TextBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.eDateTime:
                {
                    return new DateTimeUIControl(fieldSetup);
                }
                case DynamicFieldType.eCheckBox:
                {
                    return new CheckBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.eLookup:
                {
                    return new LookupUIControl(fieldSetup);
                }
                case DynamicFieldType.eLabel:
                {
                    return new LabelUIControl(fieldSetup);
                }
                case DynamicFieldType.eHidden:
                {
                    return new HiddenUIControl(fieldSetup);
                }
            }

            // Field types not matched above fall through to here, so callers get null and must
            // check before use.
            return null;
        }

        /// <summary>
        /// Used when only the type is known, such as for a new field, so the control starts without
        /// stored setup.
        /// </summary>
        public static UIControl GenerateUIInstance(DynamicFieldType fieldType)
        {
            switch (fieldType)
            {
                case DynamicFieldType.eNumericFld:
                {
                    return new NumericTextBoxUIControl(fieldType);
                }
                case DynamicFieldType.eStringFld:
                {
                    return new TextBoxUIControl(fieldType);
                }
                case DynamicFieldType.eDateTime:
                {
                    return new DateTimeUIControl(fieldType);
                }
                case DynamicFieldType.eCheckBox:
                {
                    return new CheckBoxUIControl(fieldType);
                }
                case DynamicFieldType.eLookup:
                {
                    return new LookupUIControl(fieldType);
                }
                case DynamicFieldType.eLabel:
                {
                    return new LabelUIControl(fieldType);
                }
                case DynamicFieldType.eHidden:
                {
                    return new HiddenUIControl(fieldType);
                }
            }

            return null;
        }

        public static void PersistUIControlSetup(UIControl UIControl, DynamicField persistObject)
        {
            persistObject.InternalFieldId = UIControl.InternalFieldId;
            persistObject.IsEnabled = UIControl.IsEnabled;
            persistObject.FormattedName = UIControl.FormattedName;
            persistObject.FieldType = UIControl.FieldType;
            // The definition comes from the control's own serialization, so the control's extra
            // settings travel with the field.
            persistObject.FieldDefinition = UIControl.SerializedFieldDefinition();
            // Save is the step that writes to the backing store; the assignments above change only
            // the field object.
            persistObject.Save();
        }
    }
}

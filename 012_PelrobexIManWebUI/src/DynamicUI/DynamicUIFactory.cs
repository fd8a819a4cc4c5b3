using System;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// Maps a DynamicFieldType to its UI control. Any type without a case returns null, so callers
    /// must check for it.
    /// </summary>
    public class DynamicUIFactory
    {
        public static UIControl GenerateUIInstance(DynamicField fieldSetup)
        {
            switch (fieldSetup.FieldType)
            {
                case DynamicFieldType.NumericBox:
                {
                    return new NumericTextBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.TextBox:
                {
                    return new TextBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.DateTime:
                {
                    return new DateTimeUIControl(fieldSetup);
                }
                case DynamicFieldType.CheckBox:
                {
                    return new CheckBoxUIControl(fieldSetup);
                }
                case DynamicFieldType.Lookup:
                {
                    return new LookupUIControl(fieldSetup);
                }
                case DynamicFieldType.Label:
                {
                    return new LabelUIControl(fieldSetup);
                }
                case DynamicFieldType.Hidden:
                {
                    return new HiddenUIControl(fieldSetup);
                }
            }

            return null;
        }

        /// <summary>
        /// Same mapping as above, for a control created from a type alone, with no field setup.
        /// </summary>
        public static UIControl GenerateUIInstance(DynamicFieldType fieldType)
        {
            switch (fieldType)
            {
                case DynamicFieldType.NumericBox:
                {
                    return new NumericTextBoxUIControl(fieldType);
                }
                case DynamicFieldType.TextBox:
                {
                    return new TextBoxUIControl(fieldType);
                }
                case DynamicFieldType.DateTime:
                {
                    return new DateTimeUIControl(fieldType);
                }
                case DynamicFieldType.CheckBox:
                {
                    return new CheckBoxUIControl(fieldType);
                }
                case DynamicFieldType.Lookup:
                {
                    return new LookupUIControl(fieldType);
                }
                case DynamicFieldType.Label:
                {
                    return new LabelUIControl(fieldType);
                }
                case DynamicFieldType.Hidden:
                {
                    return new HiddenUIControl(fieldType);
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the control's setup onto the persistence object and then saves it. Every property
        /// must be assigned before Save, because Save writes them all.
        /// </summary>
        public static void PersistUIControlSetup(UIControl UIControl, DynamicField persistObject)
        {
            persistObject.InternalFieldId = UIControl.InternalFieldId;
            persistObject.IsEnabled = UIControl.IsEnabled;
            persistObject.FormattedName = UIControl.FormattedName;
            persistObject.FieldType = UIControl.FieldType;
            // The definition is stored as the control's serialized form, not as a raw value.
            persistObject.FieldDefinition = UIControl.SerializedFieldDefinition();
            persistObject.Save();
        }
    }
}

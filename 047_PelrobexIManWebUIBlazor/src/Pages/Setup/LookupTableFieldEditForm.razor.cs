/*
 * Edits one lookup table field definition inside a card: name, description, field type, the
 * editable and required flags, and a section for string, numeric or boolean settings. Every edit
 * writes straight into the Field object. The type drop-down and the type-specific inputs also
 * raise FieldChanged, but the name, the description and the two flags change Field without raising
 * it. Type-specific values are read and written through GetDefinitionProperty and
 * UpdateDefinitionProperty, which act only when Field.DefinitionObject is the expected definition
 * class. IsEditableFlag disables every input except the Editable and Required check boxes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// Form component for editing a lookup table field definition
    /// </summary>
    public partial class LookupTableFieldEditForm : ComponentBase
    {
        /// <summary>
        /// The field being edited
        /// </summary>
        [Parameter]
        public LookupTableFieldDto? Field { get; set; }

        /// <summary>
        /// Callback invoked when the field changes
        /// </summary>
        [Parameter]
        public EventCallback<LookupTableFieldDto> FieldChanged { get; set; }

        protected int StringDefinitionLength { get; set; }
        protected int NumericDefinitionDecimals { get; set; }
        protected int NumericDefinitionMin { get; set; }
        protected int NumericDefinitionMax { get; set; }
        protected string BoolDefinitionTrueValue { get; set; }
        protected string BoolDefinitionFalseValue { get; set; }

        /// <summary>
        /// Helper method to safely get a property value from the field's definition object
        /// </summary>
        private T GetDefinitionProperty<TDefinition, T>(Func<TDefinition, T> getter) where TDefinition : class
        {
            // Returns default(T) when there is no Field or when DefinitionObject is another class.
            // That is false for bool and null for int? and string, so a mismatch shows as
            // unchecked or empty.
            var definition = Field?.DefinitionObject as TDefinition;
            return definition != null ? getter(definition) : default!;
        }

        /// <summary>
        /// Helper method to safely update a property value on the field's definition object
        /// </summary>
        private async Task UpdateDefinitionProperty<TDefinition>(Action<TDefinition> setter) where TDefinition : class
        {
            // Changes the definition in place and raises FieldChanged with the same Field object.
            // On a class mismatch the setter doesn't run and the parent is not told.
            var definition = Field?.DefinitionObject as TDefinition;
            if (definition != null)
            {
                setter(definition);
                await FieldChanged.InvokeAsync(Field);
            }
        }

        // Static fields for list
        private static readonly List<EnumOption<DynamicFieldType>> _fieldTypes = EnumFormatHelper.GetEnumOptions<DynamicFieldType>();

        /// <summary>
        /// Handles field type changes from the dropdown
        /// </summary>
        private async Task OnFieldTypeChanged(ChangeEventArgs<DynamicFieldType, EnumOption<DynamicFieldType>> args)
        {
            // IsInteracted is true only when the user made the choice, so setting Value during
            // rendering doesn't rebuild the definition.
            if (args.IsInteracted)
            {
                Field.FieldType = args.Value;
                // This runs after FieldType already holds the new value. The parent is notified
                // only once it has returned.
                CreateDefaultDefinition();
                await FieldChanged.InvokeAsync(Field);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals so the renderer can match elements across
            // renders. Each conditional section uses its own range (67–116, 117–151, 152–171), so
            // switching the type never reuses a number.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card mb-3");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "strong");
            builder.AddContent(5, "Field: ");
            // The header shows "Unnamed" when Field or its Name is null.
            builder.AddContent(6, Field?.Name ?? "Unnamed");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "row g-3");

            builder.OpenElement(11, "div");
            builder.AddAttribute(12, "class", "col-md-6");
            builder.OpenComponent<SfTextBox>(13);
            builder.AddAttribute(14, "ID", "txtFieldName");
            builder.AddAttribute(15, "Value", Field.Name);
            // Writes Field.Name directly. Editing the name does not raise FieldChanged.
            builder.AddAttribute(16, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => Field.Name = value));
            builder.AddAttribute(17, "Placeholder", "Field Name");
            builder.AddAttribute(18, "FloatLabelType", FloatLabelType.Always);
            // The name, description and type inputs are locked while IsEditableFlag is false.
            builder.AddAttribute(19, "Enabled", Field.IsEditableFlag);
            builder.AddAttribute(20, "Type", Syncfusion.Blazor.Inputs.InputType.Text);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "class", "col-md-6");
            builder.OpenComponent<SfTextBox>(23);
            builder.AddAttribute(24, "ID", "txtFieldDescription");
            builder.AddAttribute(25, "Value", Field.Description);
            // The description is written directly in the same way, again without raising
            // FieldChanged.
            builder.AddAttribute(26, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => Field.Description = value));
            builder.AddAttribute(27, "Placeholder", "Description");
            builder.AddAttribute(28, "FloatLabelType", FloatLabelType.Always);
            builder.AddAttribute(29, "Enabled", Field.IsEditableFlag);
            builder.AddAttribute(30, "Type", Syncfusion.Blazor.Inputs.InputType.Text);
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "class", "col-md-4");
            builder.OpenComponent<SfDropDownList<DynamicFieldType, EnumOption<DynamicFieldType>>>(33);
            builder.AddAttribute(34, "Enabled", Field.IsEditableFlag);
            builder.AddAttribute(34, "Value", Field.FieldType);
            // _fieldTypes is built once and shared by every instance of the form.
            builder.AddAttribute(35, "DataSource", _fieldTypes);
            builder.AddAttribute(36, "Placeholder", "Field Type");
            builder.AddAttribute(37, "TabIndex", 2200);
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(dropDownBuilder =>
            {
                dropDownBuilder.OpenComponent<DropDownListFieldSettings>(0);
                // Each option's Key property is the selected DynamicFieldType, and its Value
                // property is the text shown.
                dropDownBuilder.AddAttribute(1, "Value", "Key");
                dropDownBuilder.AddAttribute(2, "Text", "Value");
                dropDownBuilder.CloseComponent();
                dropDownBuilder.OpenComponent<DropDownListEvents<DynamicFieldType, EnumOption<DynamicFieldType>>>(3);
                // Every change reaches OnFieldTypeChanged, which ignores changes the user did not
                // make.
                dropDownBuilder.AddAttribute(4, "ValueChange", EventCallback.Factory.Create<ChangeEventArgs<DynamicFieldType, EnumOption<DynamicFieldType>>>(this, OnFieldTypeChanged));
                dropDownBuilder.CloseComponent();
            }));
            builder.CloseComponent();
            builder.CloseElement();

            builder.OpenElement(39, "div");
            builder.AddAttribute(40, "class", "col-md-6");
            builder.OpenElement(41, "div");
            builder.AddAttribute(42, "class", "form-check");
            // This check box has no disabled state, unlike the other inputs, so a locked field can
            // be unlocked from here.
            builder.OpenElement(43, "input");
            builder.AddAttribute(44, "class", "form-check-input");
            builder.AddAttribute(45, "type", "checkbox");
            builder.AddAttribute(46, "id", "isEditable");
            // The checked state is formatted for the DOM, and the binder converts the change event
            // back to bool and assigns Field.IsEditableFlag. SetUpdatesAttributeName marks
            // "checked" as changed by the browser, which keeps the renderer's copy in step.
            builder.AddAttribute(47, "checked", BindConverter.FormatValue(Field.IsEditableFlag));
            builder.AddAttribute(48, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => Field.IsEditableFlag = value, Field.IsEditableFlag));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.OpenElement(49, "label");
            builder.AddAttribute(50, "class", "form-check-label");
            builder.AddAttribute(51, "for", "isEditable");
            builder.AddContent(52, "Editable");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(53, "div");
            builder.AddAttribute(54, "class", "col-md-4");
            builder.OpenElement(55, "div");
            builder.AddAttribute(56, "class", "form-check");
            // Required stays enabled whatever IsEditableFlag holds. Like Editable, it changes
            // Field without raising FieldChanged.
            builder.OpenElement(57, "input");
            builder.AddAttribute(58, "class", "form-check-input");
            builder.AddAttribute(59, "type", "checkbox");
            builder.AddAttribute(60, "id", "isRequired");
            builder.AddAttribute(61, "checked", BindConverter.FormatValue(Field.IsRequiredFlag));
            builder.AddAttribute(62, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => Field.IsRequiredFlag = value, Field.IsRequiredFlag));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.OpenElement(63, "label");
            builder.AddAttribute(64, "class", "form-check-label");
            builder.AddAttribute(65, "for", "isRequired");
            builder.AddContent(66, "Required");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();

            // String Field Definition
            if (Field.FieldType == DynamicFieldType.eStringFld && Field.DefinitionObject is StringFieldDefinitionDto)
            {
                // Reached only when the type is string and DefinitionObject is a
                // StringFieldDefinitionDto. A mismatch hides the whole section.
                builder.OpenElement(67, "div");
                builder.AddAttribute(68, "class", "col-md-12");
                builder.OpenElement(69, "label");
                builder.AddAttribute(70, "class", "form-label");
                builder.AddContent(71, "String Properties");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(72, "div");
                builder.AddAttribute(73, "class", "col-md-3");
                builder.OpenElement(74, "div");
                builder.AddAttribute(75, "class", "form-check");
                builder.OpenElement(76, "input");
                // Blazor omits a boolean attribute whose value is false, so the box is disabled
                // only while the field is not editable.
                builder.AddAttribute(77, "disabled", !Field.IsEditableFlag);
                builder.AddAttribute(78, "class", "form-check-input");
                builder.AddAttribute(79, "type", "checkbox");
                builder.AddAttribute(80, "id", "caseSensitive");
                builder.AddAttribute(81, "checked", BindConverter.FormatValue(GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.CaseSensitiveFlag)));
                // The handler returns the task from UpdateDefinitionProperty, so the flag is set
                // and FieldChanged is raised. The current flag is passed to the binder as its
                // existing value.
                builder.AddAttribute(82, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => UpdateDefinitionProperty<StringFieldDefinitionDto>(d => d.CaseSensitiveFlag = value), GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.CaseSensitiveFlag)));
                builder.SetUpdatesAttributeName("checked");
                builder.CloseElement();
                builder.OpenElement(83, "label");
                builder.AddAttribute(84, "class", "form-check-label");
                builder.AddAttribute(85, "for", "caseSensitive");
                builder.AddContent(86, "Case sensitive");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(87, "div");
                builder.AddAttribute(88, "class", "col-md-3");
                builder.OpenElement(89, "div");
                builder.AddAttribute(90, "class", "form-check");
                builder.OpenElement(91, "input");
                builder.AddAttribute(92, "disabled", !Field.IsEditableFlag);
                builder.AddAttribute(93, "class", "form-check-input");
                builder.AddAttribute(94, "type", "checkbox");
                builder.AddAttribute(95, "id", "uppercase");
                // UppercaseFlag uses the same read and write pattern as Case sensitive.
                builder.AddAttribute(96, "checked", BindConverter.FormatValue(GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.UppercaseFlag)));
                builder.AddAttribute(97, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => UpdateDefinitionProperty<StringFieldDefinitionDto>(d => d.UppercaseFlag = value), GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.UppercaseFlag)));
                builder.SetUpdatesAttributeName("checked");
                builder.CloseElement();
                builder.OpenElement(98, "label");
                builder.AddAttribute(99, "class", "form-check-label");
                builder.AddAttribute(100, "for", "uppercase");
                builder.AddContent(101, "Convert to uppercase");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(102, "div");
                builder.AddAttribute(103, "class", "col-md-3");
                builder.OpenElement(104, "div");
                builder.AddAttribute(105, "class", "form-check");
                builder.OpenElement(106, "input");
                builder.AddAttribute(107, "disabled", !Field.IsEditableFlag);
                builder.AddAttribute(108, "class", "form-check-input");
                builder.AddAttribute(109, "type", "checkbox");
                builder.AddAttribute(110, "id", "rightJustify");
                // RightJustifyFlag follows the same pattern as the two check boxes before it.
                builder.AddAttribute(111, "checked", BindConverter.FormatValue(GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.RightJustifyFlag)));
                builder.AddAttribute(112, "onchange", EventCallback.Factory.CreateBinder(this, (bool value) => UpdateDefinitionProperty<StringFieldDefinitionDto>(d => d.RightJustifyFlag = value), GetDefinitionProperty<StringFieldDefinitionDto, bool>(d => d.RightJustifyFlag)));
                builder.SetUpdatesAttributeName("checked");
                builder.CloseElement();
                builder.OpenElement(113, "label");
                builder.AddAttribute(114, "class", "form-check-label");
                builder.AddAttribute(115, "for", "rightJustify");
                builder.AddContent(116, "Right justify");
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
            }

            // Numeric Field Definition
            if (Field.FieldType == DynamicFieldType.eNumericFld && Field.DefinitionObject is NumericFieldDefinitionDto)
            {
                // Reached only when the type is numeric and DefinitionObject is a
                // NumericFieldDefinitionDto.
                builder.OpenElement(117, "div");
                builder.AddAttribute(118, "class", "col-md-12");
                builder.OpenElement(119, "label");
                builder.AddAttribute(120, "class", "form-label");
                builder.AddContent(121, "Numeric Properties");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(122, "div");
                builder.AddAttribute(123, "class", "col-md-3");
                builder.OpenComponent<SfNumericTextBox<int?>>(124);
                builder.AddAttribute(125, "Enabled", Field.IsEditableFlag);
                builder.AddAttribute(126, "ID", "numDecimals");
                builder.AddAttribute(127, "Value", GetDefinitionProperty<NumericFieldDefinitionDto, int?>(d => d.Decimals));
                // A cleared box sends null, which is stored as 0. LookupTableFieldControl turns
                // Decimals into its step, so a value of 2 gives 0.01 there.
                builder.AddAttribute(128, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? val) => UpdateDefinitionProperty<NumericFieldDefinitionDto>(d => d.Decimals = val ?? 0)));
                builder.AddAttribute(129, "Placeholder", "Decimal Places (0-10)");
                builder.AddAttribute(130, "FloatLabelType", FloatLabelType.Always);
                // The box itself limits Decimals to the range 0–10 in steps of 1.
                builder.AddAttribute(131, "Min", (int?)0);
                builder.AddAttribute(132, "Max", (int?)10);
                builder.AddAttribute(133, "Step", (int?)1);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(134, "div");
                builder.AddAttribute(135, "class", "col-md-3");
                builder.OpenComponent<SfNumericTextBox<int?>>(136);
                builder.AddAttribute(137, "Enabled", Field.IsEditableFlag);
                builder.AddAttribute(138, "ID", "numMinVal");
                builder.AddAttribute(139, "Value", GetDefinitionProperty<NumericFieldDefinitionDto, int?>(d => d.MinVal));
                // The box puts no bounds on MinVal, and clearing it stores 0.
                // LookupTableFieldControl passes MinVal as its minimum and also shows it when an
                // entry's number can't be read.
                builder.AddAttribute(140, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? val) => UpdateDefinitionProperty<NumericFieldDefinitionDto>(d => d.MinVal = val ?? 0)));
                builder.AddAttribute(141, "Placeholder", "Minimum Value");
                builder.AddAttribute(142, "FloatLabelType", FloatLabelType.Always);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(143, "div");
                builder.AddAttribute(144, "class", "col-md-3");
                builder.OpenComponent<SfNumericTextBox<int?>>(145);
                builder.AddAttribute(146, "Enabled", Field.IsEditableFlag);
                builder.AddAttribute(147, "ID", "numMaxVal");
                builder.AddAttribute(148, "Value", GetDefinitionProperty<NumericFieldDefinitionDto, int?>(d => d.MaxVal));
                // Clearing MaxVal also stores 0. MaxVal becomes the numeric control's Max.
                builder.AddAttribute(149, "ValueChanged", EventCallback.Factory.Create<int?>(this, (int? val) => UpdateDefinitionProperty<NumericFieldDefinitionDto>(d => d.MaxVal = val ?? 0)));
                builder.AddAttribute(150, "Placeholder", "Maximum Value");
                builder.AddAttribute(151, "FloatLabelType", FloatLabelType.Always);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // Boolean Field Definition
            if (Field.FieldType == DynamicFieldType.eCheckBox && Field.DefinitionObject is BooleanFieldDefinitionDto)
            {
                // Reached only when the type is check box and DefinitionObject is a
                // BooleanFieldDefinitionDto.
                builder.OpenElement(152, "div");
                builder.AddAttribute(153, "class", "col-md-4");
                builder.OpenComponent<SfTextBox>(154);
                builder.AddAttribute(155, "ID", "txtTrueVal");
                builder.AddAttribute(156, "Enabled", Field.IsEditableFlag);
                builder.AddAttribute(157, "Value", GetDefinitionProperty<BooleanFieldDefinitionDto, string>(d => d.TrueVal));
                // The string is stored as given, with no null-to-default step as in the numeric
                // boxes.
                builder.AddAttribute(158, "ValueChanged", EventCallback.Factory.Create<string>(this, (string val) => UpdateDefinitionProperty<BooleanFieldDefinitionDto>(d => d.TrueVal = val)));
                builder.AddAttribute(159, "Placeholder", "True Value");
                builder.AddAttribute(160, "FloatLabelType", FloatLabelType.Always);
                builder.AddAttribute(161, "Type", Syncfusion.Blazor.Inputs.InputType.Text);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenElement(162, "div");
                builder.AddAttribute(163, "class", "col-md-4");
                builder.OpenComponent<SfTextBox>(164);
                builder.AddAttribute(165, "ID", "txtFalseVal");
                builder.AddAttribute(166, "Enabled", Field.IsEditableFlag);
                builder.AddAttribute(167, "Value", GetDefinitionProperty<BooleanFieldDefinitionDto, string>(d => d.FalseVal));
                // FalseVal is written the same way and also raises FieldChanged through
                // UpdateDefinitionProperty.
                builder.AddAttribute(168, "ValueChanged", EventCallback.Factory.Create<string>(this, (string val) => UpdateDefinitionProperty<BooleanFieldDefinitionDto>(d => d.FalseVal = val)));
                builder.AddAttribute(169, "Placeholder", "False Value");
                builder.AddAttribute(170, "FloatLabelType", FloatLabelType.Always);
                builder.AddAttribute(171, "Type", Syncfusion.Blazor.Inputs.InputType.Text);
                builder.CloseComponent();
                builder.CloseElement();
            }

            // These close the row, the card body and the card, in that order.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}

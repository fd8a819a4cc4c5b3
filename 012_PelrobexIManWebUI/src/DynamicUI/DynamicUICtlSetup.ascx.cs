/*
 * Code-behind of a user control that edits the setup of one dynamic field. InitialiseSetup copies
 * a DynamicField into protected properties that the markup can read: name, type, text length,
 * numeric limits, date format and checkbox values. It first fills defaults from fresh factory
 * instances of the string, numeric and checkbox controls, then overwrites the values for the
 * field's own type. GetFieldSetup goes the other way: it reads the chosen type from
 * FldTypeDropDown, asks DynamicUIFactory for a matching UIControl and copies the form inputs into
 * it. PreRender registers the client script and a startup call that passes the dropdown's client
 * ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Pelrobex.IManWebUI.Controls;
using System.Web.UI.WebControls;
using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public partial class DynamicUICtlSetup : UserControl
    {
        private const string JS_SCRIPT_PATH = "/DynamicUI/DynamicUICtlSetupScript.js";

        #region Properties

        public DynamicField FieldSetup
        {
            // Reading gives null; assigning runs InitialiseSetup without data binding.
            get { return null; }
            set { InitialiseSetup(value, false); }
        }

        public string InternalFieldId
        {
            // This is backed by the hidden field, so the ID is carried through postbacks with the
            // form instead of in a property of its own.
            get { return IntFldIdHiddenCtl.Value; }
            set { IntFldIdHiddenCtl.Value = value; }
        }

        public DynamicFieldType FieldType { get; set; }

        public bool Enabled { get; set; }

        public bool IsWorkflowField { get; set; }

        protected String FieldName { get; set; }
        
        protected int FieldLength { get; set; }

        protected int NumberOfDecimals { get; set; }
        
        protected int MinValue { get; set; }

        protected int MaxValue { get; set; }

        protected Decimal DefaultValue { get; set; }

        protected String DateFormat { get; set; }

        protected String ChkBoxTrueValue { get; set; }

        protected String ChkBoxFalseValue { get; set; }

        protected IList<Lookup> Lookups
        {
            // Each read runs a new query for all Lookup entities through HibernateQuery and builds
            // a new list.
            get { return HibernateQuery.RetrieveAll<Lookup>(SessionBuilderFactory.CurrentBuilder).ToList(); }
        }

        protected Boolean LookupShowOnlyDescription { get; set; }

        protected Boolean LookupAllowCustomValues { get; set; }

        protected Boolean LookupSelectBehaviour { get; set; }

        protected Boolean LookupHideDataField { get; set; }

        protected IList<Counter> Counters { get; set; }

        protected int CounterFieldLength { get; set; }

        #endregion

        #region Callbacks

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void Page_PreRender(object sender, EventArgs e)
        {
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, JS_SCRIPT_PATH, true);

            // The "||" keeps one handler object per page: a second instance of this control reuses
            // the existing _dynamicUICtlSetupHandler and only calls initialise with its own
            // dropdown ID.
            var script = "_dynamicUICtlSetupHandler = _dynamicUICtlSetupHandler ||  new dynamicUICtlSetupHandler(); _dynamicUICtlSetupHandler.initialise('" + FldTypeDropDown.ClientID + "');";

            // The key contains ClientID, so each instance on the page registers its own startup
            // script; a shared key would let only the first one register.
            System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(DynamicUICtlSetup), "STARTUP_" + ClientID, script, true);
        }

        #endregion

        #region Method
        
        public void InitialiseSetup(DynamicField fieldSetup, bool dataBind)
        {
            SetupFieldGeneric(fieldSetup);

            // Defaults come from new string, numeric and checkbox instances, so the properties for
            // every such type have values; the switch below then overwrites those of the field's
            // type. DateFormat gets no default here and is set only for eDateTime fields.
            InitialiseControls();

            switch (fieldSetup.FieldType)
            {
                case DynamicFieldType.eStringFld:
                    SetupTextBoxField(fieldSetup);

                    break;
                case DynamicFieldType.eNumericFld:
                    SetupNumericField(fieldSetup);

                    break;
                case DynamicFieldType.eCheckBox:
                    SetupCheckBoxField(fieldSetup);

                    break;
                case DynamicFieldType.eDateTime:
                    SetupDateTimeField(fieldSetup);

                    break;
            }

            // DataBind runs after the properties are filled, so binding expressions in the markup
            // see the new values.
            if (dataBind)
            {
                DataBind();
            }

            // The entry selected is the one whose value is the enum name, e.g. "eNumericFld".
            ControlHelperFunctions.SetDropDownSelectedItem(FldTypeDropDown, FieldType.ToString());
        }

        private void InitialiseControls()
        {
            InitialiseTextFieldSetup(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eStringFld) as TextBoxUIControl);
            InitialiseNumericFieldSetup(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld) as NumericTextBoxUIControl);
            InitialiseCheckBoxFieldSetup(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eCheckBox) as CheckBoxUIControl);
        }

        public UIControl GetFieldSetup()
        {
            // Enum.Parse throws ArgumentException when the selected value is not a
            // DynamicFieldType name.
            var selectedType = (DynamicFieldType)Enum.Parse(typeof(DynamicFieldType), FldTypeDropDown.SelectedValue);

            var returnVal = DynamicUIFactory.GenerateUIInstance(selectedType);

            PopulateUIControlGeneric(returnVal);

            switch (selectedType)
            {
                case DynamicFieldType.eStringFld:
                    PopulateUIStringField(returnVal);

                    break;
                case DynamicFieldType.eNumericFld:
                    PopulateUINumericField(returnVal);

                    break;
                case DynamicFieldType.eDateTime:
                    PopulateDateTimeField(returnVal);

                    break;
                case DynamicFieldType.eCheckBox:
                    PopulateChkBoxField(returnVal);

                    break;
                // Any other type, such as eLookup, gives null even though the factory has already
                // built an instance.
                default :
                    return null;
            }

            return returnVal;
        }

        private void PopulateUIControlGeneric(UIControl ctl)
        {
            ctl.FormattedName = FmtFldNameTextBox.Text;
            ctl.InternalFieldId = InternalFieldId;
            ctl.IsEnabled = EnabledChkBox.Checked;
        }

        private void PopulateUINumericField(UIControl ctl)
        {
            var numCtl = ctl as NumericTextBoxUIControl;

            if(numCtl != null)
            {
                numCtl.DecimalPlaces = (int)NumberOfDecimalNumTB.Value;
                numCtl.MinimumValue = (int)MinimumNumTB.Value;
                numCtl.MaximumValue = (int)MaximumNumTB.Value;
            }
        }

        private void PopulateUIStringField(UIControl ctl)
        {
            var txtCtl = ctl as TextBoxUIControl;

            if(txtCtl != null)
            {
                txtCtl.FieldLength = (int)FieldLengthNumTB.Value;
            }
        }

        private void PopulateDateTimeField(UIControl ctl)
        {
            var dtCtl = ctl as DateTimeUIControl;

            if (dtCtl != null)
            {
                // The text is used as typed, so an empty box replaces the "dd/mm/yy" default with
                // an empty format.
                dtCtl.Format = DateFormatTB.Text;
            }
        }

        private void PopulateChkBoxField(UIControl ctl)
        {
            var chkBx = ctl as CheckBoxUIControl;

            if(chkBx != null)
            {
                chkBx.TrueValue = CheckBoxTrueValTb.Text;
                chkBx.FalseValue = CheckBoxFalseValTb.Text;
            }
        }

        private void SetupFieldGeneric(DynamicField field)
        {
            FieldName = field.FormattedName;
            FieldType = field.FieldType;
            Enabled = field.IsEnabled;
            InternalFieldId = field.InternalFieldId;
        }

        private void SetupNumericField(DynamicField value)
        {
            // A control is built from the stored field so that its typed settings (decimal places,
            // minimum, maximum) can be read back from it.
            var numFld = DynamicUIFactory.GenerateUIInstance(value) as NumericTextBoxUIControl;

            InitialiseNumericFieldSetup(numFld);
        }

        private void InitialiseNumericFieldSetup(NumericTextBoxUIControl numTBCtl)
        {
            NumberOfDecimals = numTBCtl.DecimalPlaces;
            MinValue = numTBCtl.MinimumValue;
            MaxValue = numTBCtl.MaximumValue;
        }

        private void SetupTextBoxField(DynamicField value)
        {
            var txtFld = DynamicUIFactory.GenerateUIInstance(value) as TextBoxUIControl;

            InitialiseTextFieldSetup(txtFld);
        }

        private void InitialiseTextFieldSetup(TextBoxUIControl tbCtl)
        {
            FieldLength = tbCtl.FieldLength;
        }

        private void SetupDateTimeField(DynamicField field)
        {
            var dtField = DynamicUIFactory.GenerateUIInstance(field) as DateTimeUIControl;

            // Only the format is copied for date fields; there is no default step for them in
            // InitialiseControls.
            DateFormat = dtField.Format;
        }

        private void SetupCheckBoxField(DynamicField field)
        {
            var chkBxFld = DynamicUIFactory.GenerateUIInstance(field) as CheckBoxUIControl;

            InitialiseCheckBoxFieldSetup(chkBxFld);
        }

        private void InitialiseCheckBoxFieldSetup(CheckBoxUIControl chkBoxCtl)
        {
            // The true and false texts are copied as they are, so either one may be empty.
            ChkBoxTrueValue = chkBoxCtl.TrueValue;
            ChkBoxFalseValue = chkBoxCtl.FalseValue;
        }

        #endregion
    }
}

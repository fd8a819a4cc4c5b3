/*
 * Wraps a Flexbox as the eLookup kind of dynamic field. Its lookup settings live as strings in the
 * inherited _properties bag, and boolean settings are stored with bool.ToString and read back with
 * Convert.ToBoolean. As with the other field controls, there are two paths. CreateChildControls
 * builds one Flexbox with a fixed ID that Value reads and writes. GenerateControl puts a Flexbox
 * into a given PlaceHolder under an ID derived from the placeholder, and GetControlValue and
 * SetControlValue find it there again.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.IManWebUI.DynamicUI
{
    public class LookupUIControl : UIControl
    {
        private const String JQGRID_LOOKUP_INIT_ARRAY_ID = "jqGridFBInit";

        private const String PROP_LOOKUP_ID = "lookupid";
        private const String PROP_LOOKUP_FLD = "lookupfld";
        private const String PROP_DATA_FLD = "datafld";
        private const String PROP_DESC_FLD = "descfld";
        private const String PROP_SHOW_ONLY_DESC = "disponlydesc";
        private const String PROP_ALLOW_EDIT = "allowedit";
        private const string PROP_SELECT_BEHAVIOUR = "selectbehaviour";
        private const string PROP_HIDE_DATA_FIELD = "hidedatafield";

        private const String CTL_ID = "lookupDd";
        private const string FLEXBOX_CTL_ID = "FlexBox";

        private Flexbox _flexBoxCtl;

        public LookupUIControl(DynamicField fieldSetup) : base(fieldSetup) {}

        public LookupUIControl(DynamicFieldType fieldType) : base(fieldType) {}

        public override object Value
        {
            get
            {
                // The FlexBox getter builds the child controls first, so String.Empty comes back
                // only if that still leaves the box null.
                return FlexBox == null ? String.Empty : FlexBox.Value;
            }
            set
            {
                EnsureChildControls();
                // The value must not be null, because its ToString result is what gets stored.
                FlexBox.Value = value.ToString();
            }
        }

        public string LookupId
        {
            get { return _properties[PROP_LOOKUP_ID]; }
            set { _properties[PROP_LOOKUP_ID] = value; }
        }

        public Boolean AllowEdit
        {
            // Convert.ToBoolean reads a null entry as false, accepts "True" or "False" in any
            // case, and throws FormatException for other text.
            get { return Convert.ToBoolean(_properties[PROP_ALLOW_EDIT]); }
            set { _properties[PROP_ALLOW_EDIT] = value.ToString(); }
        }

        public string DescriptionField
        {
            get { return _properties[PROP_DESC_FLD]; }
            set { _properties[PROP_DESC_FLD] = value; }
        }

        public string DataField
        {
            get { return _properties[PROP_DATA_FLD]; }
            set { _properties[PROP_DATA_FLD] = value; }
        }

        public Boolean ShowOnlyDescription
        {
            get { return Convert.ToBoolean(_properties[PROP_SHOW_ONLY_DESC]); }
            set { _properties[PROP_SHOW_ONLY_DESC] = value.ToString(); }
        }

        public Boolean SelectBehaviour
        {
            get { return Convert.ToBoolean(_properties[PROP_SELECT_BEHAVIOUR]); }
            set { _properties[PROP_SELECT_BEHAVIOUR] = value.ToString(); }
        }

        public Boolean HideDataField
        {
            get { return Convert.ToBoolean(_properties[PROP_HIDE_DATA_FIELD]); }
            set { _properties[PROP_HIDE_DATA_FIELD] = value.ToString(); }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eLookup; }
        }

        public override string JQGridControlArrayId
        {
            get { return JQGRID_LOOKUP_INIT_ARRAY_ID; }
        }

        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        private Flexbox FlexBox
        {
            get
            {
                EnsureChildControls();
                return _flexBoxCtl;
            }
        }

        public override void GenerateControl(PlaceHolder placeholder)
        {
            // This copy fixes ListRows and PageSize at 10; the composite child built in
            // InitializeComponent does not set either of them.
            var ddCtl = new Flexbox
            {
               ID = placeholder.ID + CTL_ID,
               LookupID = this.LookupId,
                TextField = this.DescriptionField,
                DataField = this.DataField,
                ListRows=10,
                PageSize=10,
                SelectBehaviour=this.SelectBehaviour,
                AllowEditableValues = this.AllowEdit,
                HideDataField = this.HideDataField
            };

            // Only contextual fields mark the box with MakeAvailableForContext.
            if (IsContextual)
            {
                ddCtl.MakeAvailableForContext = true;
            }

            GenerateFormattedControl(placeholder, ddCtl);
        }

        public override object GetControlValue(PlaceHolder placeholder)
        {
            return GetEmbeddedTBCtl(placeholder).Value;
        }

        public override void SetControlValue(PlaceHolder placeholder, object value)
        {
            // "as string" turns any value that is not a string into null, e.g. a boxed 5 is passed
            // on as null.
            GetEmbeddedTBCtl(placeholder).Value = value as string;
        }

        private Flexbox GetEmbeddedTBCtl(PlaceHolder placeholder)
        {
            // This matches the ID given in GenerateControl, e.g. placeholder "fld2" gives
            // "fld2lookupDd"; if GenerateControl never ran on that placeholder, the result is
            // null.
            return placeholder.FindControl(placeholder.ID + CTL_ID) as Flexbox;
        }

        #region Initialisation
        protected override void CreateChildControls()
        {
            // Clearing first keeps a rebuild from adding a second Flexbox.
            Controls.Clear();

            base.CreateChildControls();

            InitializeComponent();
        }

        /// <summary>
        /// The property values are copied when the box is created, so later changes to the lookup
        /// settings do not reach an existing child.
        /// </summary>
        private void InitializeComponent()
        {
            _flexBoxCtl = new Flexbox
            {
                ID = FLEXBOX_CTL_ID,
                Enabled = this.Enabled,
                LookupID = LookupId,
                TextField = DescriptionField,
                DataField = DataField,
                SelectBehaviour = SelectBehaviour,
                AllowEditableValues = AllowEdit,
                HideDataField = HideDataField
            };

            GenerateFormattedControl(this, _flexBoxCtl);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (Page != null)
            {
                Page.VerifyRenderingInServerForm(this);
            }

            base.Render(writer);
        }

        /// <summary>
        /// The state is a Pair with the base state in First and null in Second; LoadViewState
        /// relies on this shape.
        /// </summary>
        protected override Object SaveViewState()
        {
            // Start with the base ViewState.

            Object baseState = base.SaveViewState();

            // return the initial view state.

            return new Pair(baseState, null);
        }

        protected override void LoadViewState(Object savedState)
        {
            // Load the initial view state.

            Pair myState = (Pair)savedState;

            // Load the base view state.

            base.LoadViewState(myState.First);

            // The children are rebuilt here after the base state is restored.
            EnsureChildControls();
        }

        /// <summary>
        /// These empty overrides drop the wrapper element, so only the Flexbox is written out.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }
        #endregion
    }
}

using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI;
using Pelrobex.Resources;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Utils.OM;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Membership;

namespace Pelrobex.IManWebUI.DynamicUI
{
    /// <summary>
    /// Renders a single text input for an auto-numbered field and registers client script that
    /// fills it from the counter identified by CounterId.
    /// </summary>
    public class CounterUIControl : UIControl, IPostBackDataHandler, INamingContainer
    {
		#region Constants
        private const string JS_SCRIPT_PATH = "/DynamicUI/CounterCtlScript.js";
        private const string INIT_ARRAY = "CounterInitialisation";
        private const string JQGRID_INIT_ARRAY = "jqGridCounterInit";
        private const string INIT_SCRIPT_ID = "counterInitId";
        private const string INIT_SCRIPT = "counterInit();";
        private const string PROP_FLD_COUNTER_ID = "counterId";
        private const string PROP_FLD_LEN = "length"; 
        private const string COUNTER_CTL_ID = "counter";
        private const string NEW_VALUE = "***NEW***";
		#endregion

        private HtmlInputText _inputControl;
        private string _value;

		#region Constructors
        public CounterUIControl( DynamicField fieldSetup )
            : base( fieldSetup )
        {
        }

        public CounterUIControl( DynamicFieldType fieldType )
            : base( fieldType )
        {
        }
        #endregion

		#region Properties

        /// <summary>
        /// Reads never return null or empty: an unset value comes back as the NEW_VALUE marker, and
        /// the getter stores that marker in _value.
        /// </summary>
        public override object Value
        {
            get
            {
                // We have to ensure we return a value at all times as its a mandatory field and does not always participate in the run-time formatting
                if( string.IsNullOrEmpty( _value ) )
                    _value = NEW_VALUE;

                return _value;
            }
            set
            {
                // Null or empty input is stored as an empty string, so the next read turns it
                // into NEW_VALUE; any other value is stored as its text.
                _value = ( null == value ) ? string.Empty : value.ToString();
                // Building the child input here means a value set before rendering is available to
                // OnPreRender, which reads _inputControl directly.
                this.EnsureChildControls();
            }
        }

        /// <summary>
        /// The counter ID
        /// </summary>
        public string CounterId
        {
            get { return GetProperty<string>( PROP_FLD_COUNTER_ID ); }
            set { SetProperty<string>( PROP_FLD_COUNTER_ID, value ); }
        }

        /// <summary>
        /// The length of the counter with zero padding
        /// </summary>
        public int FieldLength
        {
            get { return GetProperty<int>( PROP_FLD_LEN ); }
            set { SetProperty<int>( PROP_FLD_LEN, value ); }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eCounter; }
        }

        public override string JQGridControlArrayId
        {
            get { return JQGRID_INIT_ARRAY; }
        }

        public override ControlCollection Controls
        {
            get
            {
                EnsureChildControls();
                return base.Controls;
            }
        }

        private HtmlInputText InputControl
        {
            get
            {
                EnsureChildControls();
                return _inputControl;
            }
        }
		#endregion

        #region EmitUIControl Implementation

        public override void GenerateControl( PlaceHolder placeholder )
        {
            TextBox tbCtl = new TextBox();
            tbCtl.ID = placeholder.ID + COUNTER_CTL_ID;
            tbCtl.CssClass = "textfield large";

            GenerateFormattedControl( placeholder, tbCtl );
        }

        public override object GetControlValue( PlaceHolder placeholder )
        {
            return GetEmbeddedTBCtl( placeholder ).Text;
        }

        public override void SetControlValue( PlaceHolder placeholder, object value )
        {
            GetEmbeddedTBCtl( placeholder ).Text = value as string;
        }

        private TextBox GetEmbeddedTBCtl( PlaceHolder placeholder )
        {
            return placeholder.FindControl( placeholder.ID + COUNTER_CTL_ID ) as TextBox;
        }

        public override void RenderControlForJQGrid( Control renderingCtl, Trirand.Web.UI.WebControls.JQGridColumn column )
        {
            column.EditTypeCustomCreateElement = "createCounterItemEditElement";
            column.EditTypeCustomGetValue = "getCounterControlValue";

            // Creates the child input for this grid path too, so option values are read from a
            // built control rather than before CreateChildControls has run.
            EnsureChildControls();

            CounterUIControlOption option = new CounterUIControlOption
            {
                ID = InternalFieldId,
                Enabled = this.Enabled,
                ClientControl = null, // Not used
                InitialValue = Value.ToString(),
                CounterId = CounterId,
                FieldLength = FieldLength,
                ContextOptions = CreateContextOptions()
            };

            // Only register the script if it has not been done before
            RegisterInitScript( renderingCtl, option, JQGRID_INIT_ARRAY );
        }

		#endregion
		
        protected override void CreateChildControls()
        {
            // Clearing first stops a second call, for example after LoadViewState, from adding a
            // duplicate input with the same ID.
            this.Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }

  		#region Event-handling Methods
        private void InitializeComponent()
        {
            // Public Text Input
            _inputControl = new HtmlInputText()
            {
                ID = COUNTER_CTL_ID,
                MaxLength = FieldLength, // Not exact, but close enough
                Disabled = !Enabled
            };
            GenerateFormattedControl( this, _inputControl );
        }

        protected override void OnPreRender( EventArgs e )
        {	
			// This causes a call to the LoadPostData function to update
			// the field value. See interface implementation below.
            if( null != Page )
                Page.RegisterRequiresPostBack( this );
                     
            base.OnPreRender( e );

			// Register the component initialisation JS, passing the current value
            CounterUIControlOption controlOption = new CounterUIControlOption
            {
                ID = InternalFieldId,
                ClientControl = _inputControl.ClientID,
                Enabled = Enabled,
                InitialValue = Value.ToString(),
                CounterId = CounterId,
                FieldLength = FieldLength,
                ContextOptions = CreateContextOptions()
            };

            RegisterInitScript( _inputControl, controlOption, INIT_ARRAY );

            RegisterStyle();
        }

        protected override void Render( HtmlTextWriter writer )
        {
			// This is here to ensure that we do not lose
			// the ASP.NET postback magic <form tags.
			// It was missing in the Page Cache Manager control.
			if( null != Page )
				Page.VerifyRenderingInServerForm( this );

			// This renders all of the child tags so that we can access them
            base.Render( writer );

        }
		#endregion

        protected override object SaveViewState()
        {
            // Only the base state is kept; the value itself is rebuilt from post data each
            // request, so the second slot is always null.
            return new Pair( base.SaveViewState(), null );
        }

        protected override void LoadViewState( object savedState )
        {
            base.LoadViewState( ( ( Pair )savedState ).First );
            // Children are rebuilt right after view state loads so the input exists before post
            // data is processed.
            EnsureChildControls();
        }

		#region Rendering Methods

        /// <summary>
        /// Left empty so no wrapper element is written; only the child input renders.
        /// </summary>
        public override void RenderBeginTag( HtmlTextWriter writer )
        {
        }

        public override void RenderEndTag( HtmlTextWriter writer )
        {
        }

        #endregion

		#region Client Script Methods
        protected virtual void RegisterInitScript( Control registeringControl, CounterUIControlOption option, string initArray )
        {
            // Only register the external script when we really need it
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript( this, JS_SCRIPT_PATH, false );

            // Register the local script to call the external one. This ensures that once only...
            ScriptManager.RegisterStartupScript( this, typeof( CounterUIControl ), INIT_SCRIPT_ID, INIT_SCRIPT, true );

            // This one is remote...
            System.Web.UI.ScriptManager.RegisterArrayDeclaration( registeringControl
                                                                 , initArray
                                                                 , new System.Web.Script.Serialization.JavaScriptSerializer().Serialize( option ) );
        }

        private void RegisterStyle()
        {
            InputControl.Attributes.Add( "class", "textfield large" );
        }
        #endregion

        #region IPostBackDataHandler Members
        /// <summary>
        /// This function is called to update the field value
        /// after the value has been submitted.
        /// </summary>
        public bool LoadPostData( string postDataKey, NameValueCollection postCollection )
        {
            // Construct the postback key
            postDataKey += "$counter";

            string newValue = string.Empty;
            try
            {
                newValue = postCollection[postDataKey];
            }
            catch ( Exception )
            {
                // We do not care if there is nothing to return
            }

            // Something has changed then update
            if( ( Value as string ) != newValue )
            {
                Value = newValue;
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function is called by the ASP.NET framework
        /// if the value of the field was updated in the
        /// post data. It is currently not used, but must
        /// be implemented according to the Interface.
        /// </summary>
        public void RaisePostDataChangedEvent()
        {
            // we don't do anything; but method needs to be implemented
        }

		#endregion
    }
}

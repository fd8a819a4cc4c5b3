using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.IManWebUI.Workflow;
using Pelrobex.Utils;
using System.Web.UI.WebControls;
using Pelrobex.Utils.OM;
using Pelrobex.Resources;
using System.Web.UI;
using Pelrobex.Membership;
using System.Collections.Specialized;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI.DynamicUI
{
    //
    // A Dynamic UI control used to update the 'Group' field in the
    // Workflow_Instance table.Unlike all other Dynamic Ui controls,
    // the contents of the group UI field is typically fixed and hard-
    // wired into the screen and does not appear in the WDS file.
    //
    [PersistChildren(false), ParseChildren(true), Themeable(true)]
    public class GroupUIControl : UIControl, IPostBackDataHandler, INamingContainer
    {
		#region Constants
        private const string JS_SCRIPT_PATH = "/DynamicUI/GroupSelector.js";
        private const string INIT_ARRAY = "wkflowGrpInitArray";
        private const string JQGRID_INIT_ARRAY = "jqGridGrpInit";
        private const string INIT_SCRIPT_ID = "wkflowGrpInitId";
        private const string INIT_SCRIPT = "groupInit();";
        public const string WKFLOW_GROUP_FIELD_ID = "WorkflowGroup";
        private const string GRP_SELECTOR_CTL_ID = "GroupSelectorDD";
        private const string PROP_FLD_GROUP_ID = "groupId";
		#endregion

        private System.Web.UI.WebControls.DropDownList _dropDownList;
        private string _userId;
        private string _value;

		#region Constructors
        //
        // Initialising constructor
        //
        public GroupUIControl( DynamicField fieldSetup )
            : base( fieldSetup )
        {
            // The rule select name of the current workflow definition is preferred as the label;
            // the group description is the fallback.
            WorkflowInstance instance = WorkflowDocumentHelper.CurrentInstance;
            if( instance != null && instance.Definition != null )
                FormattedName = instance.Definition.RuleSelectName;
            else if( !string.IsNullOrEmpty( GroupId ) )
                FormattedName = HibernateQuery.Retrieve<WorkflowGroup>( SessionBuilderFactory.CurrentBuilder, GroupId ).Description;
            else
                FormattedName = string.Empty;
        }

        //
        // Non-initialising constructor.
        //
        public GroupUIControl( DynamicFieldType fieldType )
            : base( fieldType )
        {
        }
        #endregion

		#region Properties

        public string GroupId
        {
            get { return _properties[PROP_FLD_GROUP_ID]; }
            set { _properties[PROP_FLD_GROUP_ID] = value; }
        }

        //
        // The SecAdmin user ID
        //
        private string UserId
        {
            get { return MembershipHelper.GetCurrentUserId(); }
        }

        public override object Value
        {
            get { return _value; }
            set 
            { 
                // Non-string values become null rather than text.
                _value = value as string;
                EnsureChildControls();
            }
        }

        public override DynamicFieldType FieldType
        {
            get { return DynamicFieldType.eGroup; }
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

        //
        // The drop-down list child control.
        //
        private System.Web.UI.WebControls.DropDownList DropDownList
        {
            get
            {
                EnsureChildControls();
                return _dropDownList;
            }
        }

        //
        // Rules list 
        //
        private List<WorkflowRule> UserAssignedRules
        {
            get
            {
                // Requires a current workflow instance with a definition; this getter runs on
                // every child-control build.
                WorkflowDefinition definition = WorkflowDocumentHelper.CurrentInstance.Definition;

                List<WorkflowRule> rules = null;
                // With rule-based security only rules the user holds the Enter permission bit for
                // on this definition are offered.
                if( definition.RuleBasedSecurity )
                {
                    // User is with limited permissions
                    rules = HibernateQuery.Query<WorkflowUserPermission>( SessionBuilderFactory.CurrentBuilder )
                                            .Where( t=>(( int )(t.Permission & WorkflowPermission.Enter) == (int)WorkflowPermission.Enter)
                                                    && t.User.UserId == UserId
                                                    && t.Definition.Id == definition.Id
                                                    && t.WorkflowRule != null )
                                            .Select( t=>t.WorkflowRule )
                                            .ToList();
                }
                else
                {
                    // User has all rules available
                    rules = definition.Rules.ToList();
                }

                // Now check if the saved rule is in the new list - add it if not
                if( string.IsNullOrEmpty( Value as string ) )
                    return rules;

                int valueId = ( Value as string ).ConvertTo<int>();
                if( valueId != 0 )
                {
                    bool found = false;
                    foreach( WorkflowRule rule in rules )
                    {
                        if( rule.Id == valueId )
                        {
                            found = true;
                            break;
                        }
                    }
                    // There was no match then we have to add the original saved selection to the list
                    if( !found )
                        rules.Add( HibernateQuery.Retrieve<WorkflowRule>( SessionBuilderFactory.CurrentBuilder, valueId ) );
                }

                return rules;
            }
        }
		#endregion

		#region EmitUIControl Implementation
        public override void GenerateControl( PlaceHolder placeholder )
        {
            System.Web.UI.WebControls.DropDownList ddCtl = new System.Web.UI.WebControls.DropDownList()
            {
                ID = placeholder.ID + GRP_SELECTOR_CTL_ID,
                CssClass = "small"
            };

            GenerateFormattedControl( placeholder, ddCtl );
        }

        public override object GetControlValue( PlaceHolder placeholder )
        {
            return GetDropDownCtl( placeholder ).SelectedValue;
        }

        public override void SetControlValue( PlaceHolder placeholder, object value )
        {
            ControlHelperFunctions.SetDropDownSelectedItem( GetDropDownCtl( placeholder ), Convert.ToString( value ) );
        }

        private System.Web.UI.WebControls.DropDownList GetDropDownCtl( PlaceHolder placeholder )
        {
            return placeholder.FindControl( placeholder.ID + GRP_SELECTOR_CTL_ID ) as System.Web.UI.WebControls.DropDownList;
        }

        public override void RenderControlForJQGrid( Control renderingCtl, Trirand.Web.UI.WebControls.JQGridColumn column )
        {
            column.EditTypeCustomCreateElement = "createGroupSelectElement";
            column.EditTypeCustomGetValue = "getGroupSelectControlValue";

            EnsureChildControls();

            GroupUIControlOption option = new GroupUIControlOption
            {
                ID = InternalFieldId,
                ClientControl = null, // Not used
                Enabled = _dropDownList.Enabled,
                InitialValue = Value as string,
                ContextOptions = CreateContextOptions()
            };

            // Only register the script if it has not been done before
            RegisterInitScript( renderingCtl, option, JQGRID_INIT_ARRAY );
        }
		#endregion

        protected override void CreateChildControls()
        {
            this.Controls.Clear();
            base.CreateChildControls();
            InitializeComponent();
        }
		
		#region Event-handling Methods
        private void InitializeComponent()
        {
            // Public DropDown List
            _dropDownList = new System.Web.UI.WebControls.DropDownList()
            {
                ID = GRP_SELECTOR_CTL_ID,
                Enabled = Enabled,
                CssClass = "small",
                DataSource = UserAssignedRules,
                DataValueField = "Id",
                DataTextField = "Description"
            };
            GenerateFormattedControl( this, _dropDownList );

            // Once the data is bound all is bliss :)
            _dropDownList.DataBind();
            ControlHelperFunctions.SetDropDownSelectedItem( DropDownList, _value );
            _dropDownList.Enabled = UserAssignedRules.Count >= 1 && Enabled;
        }

        protected override void OnPreRender( EventArgs e )
        {	
			// This causes a call to the LoadPostData function to update
			// the field value. See interface implementation below.
            if( null != Page )
                Page.RegisterRequiresPostBack( this );
                     
            base.OnPreRender( e );

			// Register the component initialisation JS, passing the current value
            GroupUIControlOption controlOption = new GroupUIControlOption
            {
                ID = InternalFieldId,
                ClientControl = _dropDownList.ClientID,
                Enabled = _dropDownList.Enabled,
                InitialValue = _value,
                ContextOptions = CreateContextOptions(),
                DateTimeStamp = DateTime.Now.ToString()
            };

            RegisterInitScript( _dropDownList, controlOption, INIT_ARRAY );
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
            return new Pair( base.SaveViewState(), null );
        }

        protected override void LoadViewState( object savedState )
        {
            base.LoadViewState( ( ( Pair )savedState ).First );
            EnsureChildControls();
        }

		#region Rendering Methods

        public override void RenderBeginTag( HtmlTextWriter writer )
        {
        }

        public override void RenderEndTag( HtmlTextWriter writer )
        {
        }

        #endregion

		#region Client Script Methods
        private void RegisterInitScript( Control registeringControl, GroupUIControlOption option, string initArray )
        {
            // Only register the external script when we really need it
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript( this, JS_SCRIPT_PATH, false );

            // Register the local script to call the external one. This ensures that once only...
            ScriptManager.RegisterStartupScript( this, typeof( GroupUIControl ), INIT_SCRIPT_ID, INIT_SCRIPT, true );

            // Prebuild the Attribute Valus script
            List<WorkflowRule> rules = UserAssignedRules;
            List<GroupAttributeValues> values = new List<GroupAttributeValues>();
            foreach( WorkflowRule rule in rules )
            {
                Dictionary<string, object> ruleValues = new Dictionary<string, object>();
                foreach( string propKey in rule.Attributes.Keys )
                {
                    // Add throws if the same key appears twice, so attribute keys must be unique
                    // per rule.
                    ruleValues.Add( propKey, rule.Attributes[propKey].Value );
                }
                values.Add( new GroupAttributeValues()
                {
                    GroupId = rule.Id.ToString(),
                    Description = rule.Description,
                    Values = ruleValues
                } );
            }
            option.GroupAttributes = values.ToArray();

            // This one is remote...
            System.Web.UI.ScriptManager.RegisterArrayDeclaration( registeringControl
                                                                 , initArray
                                                                 , new System.Web.Script.Serialization.JavaScriptSerializer().Serialize( option ) );
        }
        #endregion

        #region IPostBackDataHandler Members
        //
        // This function is called to update the field value
        // after the value has been submitted.
        //
        public bool LoadPostData( string postDataKey, NameValueCollection postCollection )
        {
            // Construct the postback key
            postDataKey += "$GroupSelectorDD";

            string postGroup = string.Empty;
            try
            {
                postGroup = postCollection[postDataKey];
            }
            catch ( Exception )
            {
                // We do not care if there is nothing to return
            }

            // Something has changed then update
            if( _value != postGroup )
            {
                // Only the field is updated; unlike the counter it does not call the Value setter,
                // so children are not re-ensured here.
                _value = postGroup;

                return true;
            }

            return false;
        }

        //
        // This function is called by the ASP.NET framework
        // if the value of the field was updated in the
        // post data. It is currently not used, but must
        // be implemented according to the Interface.
        //
        public void RaisePostDataChangedEvent()
        {
            // we don't do anything; but method needs to be implemented
        }

        #endregion
    }
}

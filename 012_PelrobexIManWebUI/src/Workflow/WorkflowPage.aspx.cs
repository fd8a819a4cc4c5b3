using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Membership;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Workflow;
using Pelrobex.IManWebUI.Resources;

namespace Pelrobex.IManWebUI.Workflow
{
	public class WorkflowPage : Page
	{
		// Constants - Tab Strip navigation
		private const int TAB_STRIP_PAGE_INDEX = 4;
		private const string TAB_STRIP_PAGE_CTL_ID = "PageWorkflowTabStrip";
		private const string CURRENT_SELECTED_ITEM_SESS_VAR = "CurrentSelectedFunction";
		private const string CURRENT_INSTANCE_SESS_VAR = "CurrentSelectedInstance";

		// Workflow controls
		private const string WKFLOW_ENTRY_CONTROL = "WorkflowForm";
		private const string WKFLOW_OPEN_DOCS_CONTROL = "OpenDocuments";
		private const string WKFLOW_INQUIRY_CONTROL = "InquireDocuments";
		private const string WKFLOW_DEFN_ADMIN = "DefinitionAdmin";
		private const string WKFLOW_ROUTING_ADMIN = "RouteSecurityMaintenance";
		private const string WKFLOW_USER_ADMIN = "WorkflowUsers";
		private const string WKFLOW_INSTANCE_ADMIN = "InstanceAdmin";

		// Admin functions menu
		private const string ADMIN_MENU_ITEM = "admin";

		// Class variables - specific to each instance
		private ISessionBuilder _builder;
		private HtmlGenericControl _outerMenuDiv;

		// Page controls
		protected Panel MenuListPanel;
		protected Panel ContentPanel;

		// Properties - specific to session variable
		private WorkflowUIAction CurrentAction
		{
			get
			{
				object obj = HttpSessionHelper.GetSessionVariable(CURRENT_SELECTED_ITEM_SESS_VAR);
				if (obj != null)
				{
					return (WorkflowUIAction) obj;
				}
				return WorkflowUIAction.Undefined;
			}
			set { HttpSessionHelper.SetSessionVariable(CURRENT_SELECTED_ITEM_SESS_VAR, value); }
		}

		#region Page Lifecycle

		/// <summary>
		/// Event handler for pre-loading the menu items and starting the initial
		/// display - use of pre-init is because the switch to the workflow screens
		/// via the cross fade routine always does a reload after the switch
		/// </summary>
		/// <param name="sender">Object that initiated the event</param>
		/// <param name="e">Event Arguments</param>
		protected void Page_Init(object sender, EventArgs e)
		{
			// Generate the builder object
			_builder = SessionBuilderFactory.CurrentBuilder;
			
			// For each workflow definition, lookup the user's permissions and create
			// a menu item for each one
			AuthoriseGroupBarFunctions();

			// Load the last document page
			if (CurrentAction != WorkflowUIAction.Undefined)
			{
				// Set the menu selection to the current workflow instance
				SetSelectedMenuItem(WorkflowDocumentHelper.CurrentInstance != null
					? WorkflowDocumentHelper.CurrentInstance.Id.ToString() : ADMIN_MENU_ITEM);

				// Load the current control
				string ctlToLoad = string.Empty;
				switch (CurrentAction)
				{
					case WorkflowUIAction.Enter:
						ctlToLoad = WKFLOW_ENTRY_CONTROL;
						break;
					case WorkflowUIAction.Approve:
						ctlToLoad = WKFLOW_OPEN_DOCS_CONTROL;
						break;
					case WorkflowUIAction.Inquiry:
						ctlToLoad = WKFLOW_INQUIRY_CONTROL;
						break;
					case WorkflowUIAction.DefinitionAdmin:
						ctlToLoad = WKFLOW_DEFN_ADMIN;
						break;
					case WorkflowUIAction.SecurityAdmin:
						ctlToLoad = WKFLOW_ROUTING_ADMIN;
						break;
					case WorkflowUIAction.UserAdmin:
						ctlToLoad = WKFLOW_USER_ADMIN;
						break;
					case WorkflowUIAction.InstanceAdmin:
						ctlToLoad = WKFLOW_INSTANCE_ADMIN;
						break;
				}

				// Load the control
				if (ctlToLoad != string.Empty)
				{
					LoadRightHandControl(ctlToLoad, false);
				}
			}
		}

		/// <summary>
		/// Event handler registration for the onload event - this is because
		/// the interface uses Callback pattern and hence needs to do post-back
		/// magic
		/// </summary>
		/// <param name="sender">Object that generated the event</param>
		/// <param name="e">Event args - unused</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// On Load - rather than on PreRender as other controls may have tweaked
			// the menu style (such as for the jqgrid)
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(Page, "/Workflow/js/jQueryRotateCompressed22.js", true);
			Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(Page, "/Workflow/js/workflowcommon.js", true);

			if (!IsPostBack)
			{
				// Load the current document control (if one is available)
				SetRightHandPanel(WorkflowDocumentHelper.CurrentInstance, CurrentAction, false);
			}
			else
			{
				// Call back support for the buttons
				ProcessAjaxPostBack();
			}
		}

		/// <summary>
		/// Process call backs from the ajax menu and buttons. Simulates events that would
		/// normally cause an application post-back via the java script __doPostBack function
		/// </summary>
		private void ProcessAjaxPostBack()
		{
			// Retrieve the Post Back source control
			string postEventSourceControlId = Request.Params.Get(postEventSourceID);
			string argument = Request.Params.Get(postEventArgumentID);
			postEventSourceControlId = (postEventSourceControlId == null ? string.Empty : postEventSourceControlId);
			switch (postEventSourceControlId)
			{
				case "loadApproveForm":
					// "Approve" button was pressed
					// Load the document and set it to non read-only (document could have been
					// modified as a result of the matching flexbox control
					LoadExistingDocument(argument, false);
					break;

				case "loadDocumentViewForm":
					// Inquire item selected from resultset grid selected
					LoadExistingDocument(argument, true);
					break;

				case "loadInquiryForm":
					// Inquiry button has been pressed - load the document inquiry page
					CurrentAction = WorkflowUIAction.Inquiry;
					SetRightHandPanel(WorkflowDocumentHelper.CurrentInstance, WorkflowUIAction.Inquiry, true);
					break;

				case "loadAuthoriseForm":
					// Process the Authorised button click
					// Load the document matching page
					CurrentAction = WorkflowUIAction.Approve;
					SetRightHandPanel(WorkflowDocumentHelper.CurrentInstance, WorkflowUIAction.Approve, true);
					break;

				case "menuClick":
					 // Menu has been selected - process the menu click
					ProcessMenuClick(argument);
					break;
			}
		}

		/// <summary>
		/// Process the menu item click - load the correct right-hand panel and set the
		/// the workflow type
		/// </summary>
		/// <param name="argument">Hyphen separated menu item - contains the
		/// instance ID and the Workflow Permission Enum id as strings</param>
		private void ProcessMenuClick(string argument)
		{
			// Initialise the menu selection
			string[] segments = argument.Split('-');

			// Process admin menu selections
			string instanceIdStr = segments[1];
			if (instanceIdStr == ADMIN_MENU_ITEM)
			{
				ProcessAdminItem(segments[2]);
				return;
			}

			// Retrieve the instance ID from the argument
			int instanceId = Converter.ConvertTo<int>(instanceIdStr);

			// Retrieve the permission attribute
			WorkflowPermission permissionEnum = Converter.ConvertTo<WorkflowPermission>(segments[2]);

			// Retrieve the Workflow instance from the database
			WorkflowInstance instance = HibernateQuery.Retrieve<WorkflowInstance>(
				SessionBuilderFactory.CurrentBuilder, instanceId);

			// Initialise the action for the item selected
			WorkflowUIAction action = TranslatePermissionToAction(permissionEnum);

			// Ensure the current user holds the selected permission for this instance
			if (!IsWorkflowAdministrator() && (permissionEnum == default(WorkflowPermission) ||
				permissionEnum == WorkflowPermission.Admin ||
				(Security.AggregateUserPermissions(MembershipHelper.GetCurrentUserId(), instance) & permissionEnum) != permissionEnum))
			{
				throw new NotAuthorisedException(string.Format(Exceptions.WKFLOW_NOT_AUTHORISED, ResourceEnumConverter.ConvertToString(action)));
			}

			// Load the Current Instance into the wizard framework and load the current panel
			SetRightHandPanel(instance, action, false);

			// Set the selected left-hand panel
			SetSelectedMenuItem(instance.Id.ToString());

			// Set session vars
			CurrentAction = action;
			WorkflowDocumentHelper.CurrentInstance = instance;
		}

		/// <summary>
		/// Set the content panel depending on the selected action
		/// </summary>
		/// <param name="instance">The workflow instance object that has been created</param>
		/// <param name="action">Workflow action that has been selected</param>
		/// <param name="isPostBack">Boolean true if the postback occurred</param>
		private void SetRightHandPanel(WorkflowInstance instance, WorkflowUIAction action, bool isPostBack)
		{
			bool differentInstance = WorkflowDocumentHelper.CurrentInstance != instance;
			switch (action)
			{
				case WorkflowUIAction.Inquiry:
					WorkflowDocumentHelper.CurrentWorkflowDocument = null;
					WorkflowDocumentHelper.CurrentInstance = instance;
					LoadRightHandControl(WKFLOW_INQUIRY_CONTROL, differentInstance);
					break;

				case WorkflowUIAction.Approve:
					WorkflowDocumentHelper.CurrentWorkflowDocument = null;
					WorkflowDocumentHelper.CurrentInstance = instance;
					LoadRightHandControl(WKFLOW_OPEN_DOCS_CONTROL, differentInstance);
					break;

				case WorkflowUIAction.Enter:
					WorkflowDocumentHelper.CurrentInstance = instance;

					// Load a document if none has been loaded (for example if a new item was selected)
					if (WorkflowDocumentHelper.CurrentWorkflowDocument == null || differentInstance)
					{
						LoadNewDocument(instance);
					}
					
					// Load the enter controls
					LoadRightHandControl(WKFLOW_ENTRY_CONTROL, differentInstance);
					break;

				case WorkflowUIAction.InstanceAdmin:
					InstanceAdmin instanceControl =
						LoadRightHandControl(WKFLOW_INSTANCE_ADMIN, differentInstance) as InstanceAdmin;

					instanceControl.WorkflowInstance = instance;

					// Make it persist across pages so all items can be changed
					WorkflowDocumentHelper.CurrentInstance = instance;
					break;

				case WorkflowUIAction.DefinitionAdmin:
					LoadRightHandControl(WKFLOW_DEFN_ADMIN, differentInstance);
					break;

				case WorkflowUIAction.SecurityAdmin:
					LoadRightHandControl(WKFLOW_ROUTING_ADMIN, differentInstance);
					break;

				case WorkflowUIAction.UserAdmin:
					LoadRightHandControl(WKFLOW_USER_ADMIN, differentInstance);
					break;
			}
		}

		/// <summary>
		/// Sets a current blank document
		/// </summary>
		/// <param name="instance">The workflow instance that the user has selected</param>
		private void LoadNewDocument(WorkflowInstance instance)
		{
			WorkflowDocumentHelper.CurrentWorkflowDocument = WorkflowDocumentHelper.GenerateNewDocument(instance);
		}

		/// <summary>
		/// Sets the document template based on the document Id - read-only if an approval
		/// has not been made
		/// </summary>
		/// <param name="docIdStr">Primary Key Id of the document to load</param>
		/// <param name="inquiryOnly">Boolean true if the document is to be inquiry only</param>
		private void LoadExistingDocument(string docIdStr, bool inquiryOnly)
		{
			// Retrieve the document id from the string
			int docId = Converter.ConvertTo<int>(docIdStr);

			// A document opens for approval only while it awaits the current user's authorisation in the
			// current instance, as the list of documents to approve shows them
			if (!inquiryOnly)
			{
				string userId = MembershipHelper.GetCurrentUserId();
				int instanceId = WorkflowDocumentHelper.CurrentInstance.Id;
				if (!HibernateQuery.Query<WorkflowAction>(_builder).Any(t => t.Document.Id == docId && t.UserId == userId &&
					t.Status == WorkflowDocumentStatus.Posted && t.Document.Instance.Id == instanceId))
				{
					throw new NotAuthorisedException(string.Format(Exceptions.WKFLOW_NOT_AUTHORISED, ResourceEnumConverter.ConvertToString(WorkflowUIAction.Approve)));
				}
			}

			// Set up the current action to ensure the right dynamic ui template is loaded
			CurrentAction = WorkflowUIAction.Enter;

			// Load the transform definitions
			WorkflowDocumentHelper.LoadTransformDefinition(WorkflowDocumentHelper.CurrentInstance);

			// Load the document and set the current document
			WorkflowDocument doc = HibernateQuery.Retrieve<WorkflowDocument>(_builder, docId);
			WorkflowDocumentHelper.CurrentWorkflowDocument = doc;

			// Load the document forms
			WorkflowForm ctl = LoadRightHandControl(WKFLOW_ENTRY_CONTROL, false) as WorkflowForm;

			// Don't set the document to read-only if it is awaiting approval or has been approved
			bool readOnly = (doc.Status != WorkflowDocumentStatus.Approved && doc.Status != WorkflowDocumentStatus.Posted);
			ctl.ReadOnly = inquiryOnly && readOnly;
		}

		/// <summary>
		/// Load the right hand side content control container (based on the current CurrentView)
		/// </summary>
		/// <param name="controlId">Id of the user control (not PageView object)</param>
		/// <param name="differentInstance">Boolean flag to indicate whether the instance has changed</param>
		/// <returns>User control to attach a handler to</returns>
		private Control LoadRightHandControl(string controlId, bool differentInstance)
		{
			// Clear the control
			if (ContentPanel.Controls.Count > 0)
			{
				Control ctl = ContentPanel.Controls[0];

				// Before clearing the content panel allow the user control a
				// chance to reset any specific session variables
				if ((ctl.ID != controlId || differentInstance) && ctl is ISessionVariableForm)
				{
					(ctl as ISessionVariableForm).ResetSessionVars();
				}

				// Clear the content panel
				ContentPanel.Controls.Clear();
			}

			// Load the document control
			Control control = LoadControl(controlId + ".ascx");
			control.ID = controlId;
			ContentPanel.Controls.Add(control);

			// Return the control so that we can add event handler registration
			return control;
		}

		/// <summary>
		/// Gets the right hand control (if available)
		/// </summary>
		/// <returns>Right hand control (assumes the get is controlled)</returns>
		private Control GetRightHandControl()
		{
			foreach (Control ctl in ContentPanel.Controls)
			{
				if (ctl is UserControl)
				{
					return ctl;
				}
			}
			return null;
		}

		#endregion

		#region Group Bar Menu Items

		/// <summary>
		/// Loads the appropriate menu items based on the current user's role
		/// </summary>
		private void AuthoriseGroupBarFunctions()
		{
			bool administrator = false;

			// Find the user's security level based on the role and system vs. forms auth
			if (MembershipHelper.IsFormsAuthentication())
			{
				// Forms authentication - retrieve the user from the database
				PelrobexMembershipUser user = (PelrobexMembershipUser) System.Web.Security.Membership.GetUser();
				administrator = user.IsAdmin;

				// If the user is not an administrator - check the preferences setting for
				// the user to determine whether they have workflow admin rights
				User dbUser = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, System.Web.Security.Membership.GetUser().UserName);
				if (dbUser.WorkflowPreferences != null && dbUser.WorkflowPreferences.WorkflowAdmin)
				{
					administrator = true;
				}
			}
			else
			{
				// Trusted security - display menu items automatically
				administrator = true;
			}

			_outerMenuDiv = new HtmlGenericControl("div");
			_outerMenuDiv.Attributes.Add("id", "outermenudiv");
			MenuListPanel.Controls.Add(_outerMenuDiv);

			// Retrieve the current user id
			string userId = MembershipHelper.GetCurrentUserId();

			// Retrieve the menu items for each of the workflow instances
			IList<WorkflowInstance> instances = HibernateQuery.RetrieveAll<WorkflowInstance>(SessionBuilderFactory.CurrentBuilder);
			foreach (WorkflowInstance instance in instances)
			{
				WorkflowPermission permission = default(WorkflowPermission);
				bool keepHistory = instance.KeepHistory;

				if (!administrator)
				{
					// Retrieve the user's security
					permission = Security.AggregateUserPermissions(userId, instance);
				}

				// Administrators have all rights access for this instance or if the permission has
				// been returned for the user
				if (administrator || permission != default(WorkflowPermission))
				{
					// Make a suitable menu category from the workflow instance description
					HtmlGenericControl menuGroup = AddMenuGroup(_outerMenuDiv, instance.Id.ToString(), instance.Description);

					// Now generate a permission menu item for each permission & set
					// up the timeout (as determined in real time from the application config file)
					foreach (WorkflowPermission menuPermission in Enum.GetValues(typeof(WorkflowPermission)))
					{
						if ((menuPermission == WorkflowPermission.Inquiry && keepHistory) ||
							 (menuPermission != WorkflowPermission.Inquiry))
						{
							// Create the permission if desired - also, since the enter permission will
							// require a new blank document - ensure that a reset is set on the current
							// document to generate a blank document
							if (administrator || (permission & menuPermission) == menuPermission)
							{
								if ((menuPermission != WorkflowPermission.Admin) ||
									(menuPermission == WorkflowPermission.Admin && administrator))
								{
									// Create the menu item to be embedded in the div
									CreateMenuItem(instance.Id.ToString(), menuPermission.ToString(), ResourceEnumConverter.ConvertToString(menuPermission), menuGroup);

									// Set the default action to the first menu item
									LoadDefaultAction(instance, menuPermission);
								}
							}
						}
					}
				}
			}

			// Administrative function - if the user has admin - create the relevant menu options to reflect this
			if (administrator)
			{
				AuthoriseAdminFunctions(_outerMenuDiv);
			}
		}

		/// <summary>
		/// Loads the default action if the current action is undefined
		/// </summary>
		/// <param name="instance">Currently selected workflow instance</param>
		/// <param name="permissionEnum">Permission enum value to be translated into an approve / enter / inquiry action</param>
		private void LoadDefaultAction(WorkflowInstance instance, WorkflowPermission permissionEnum)
		{
			if (CurrentAction == WorkflowUIAction.Undefined)
			{
				// On Enter - set a new document
				if (permissionEnum == WorkflowPermission.Enter)
				{
					LoadNewDocument(instance);
				}

				// Set the current action
				CurrentAction = TranslatePermissionToAction(permissionEnum);
				WorkflowDocumentHelper.CurrentInstance = instance;
			}
		}

		/// <summary>
		/// Adds a menu group to the outer menu div
		/// </summary>
		/// <param name="outerMenuDiv">Outer Div of the Menus (contains all H3, Links and unordered lists)</param>
		/// <param name="menuId">Name of the menu group to add</param>
		/// <param name="menuDescription">Explanatory text for the menu item</param>
		private HtmlGenericControl AddMenuGroup(HtmlGenericControl outerMenuDiv, string menuId, 
			string menuDescription)
		{
			// Create the header control
			HtmlGenericControl header = new HtmlGenericControl("h3");
			outerMenuDiv.Controls.Add(header);

			// Add a hyperlink to the new div
			HyperLink link = new HyperLink {Text = menuDescription, NavigateUrl = "#" + menuId};
			header.Controls.Add(link);

			// Now create a div to place the list item contents into
			HtmlGenericControl listDiv = new HtmlGenericControl("div");
			outerMenuDiv.Controls.Add(listDiv);

			// Create an unordered list
			HtmlGenericControl list = new HtmlGenericControl("ul");
			list.Attributes.Add("class", "menulist");
			listDiv.Controls.Add(list);

			return list;
		}

		/// <summary>
		/// Creates a menu item - making a list element that can be clicked on
		/// to change the background colour of the actual menu item
		/// </summary>
		/// <param name="menuItemId1">The main id - this will be the workflow instance id</param>
		/// <param name="menuItemId2">The sub character - this will be the workflow permission enum</param>
		/// <param name="description">The on-screen description to be written for the menu item</param>
		/// <param name="list">The list to attach the menu item</param>
		private void CreateMenuItem(string menuItemId1, string menuItemId2, 
			string description, HtmlGenericControl list)
		{
			// re-state the two menu ids as a single id attribute
			string menuItemId = "menu-" + menuItemId1 + "-" + menuItemId2;

			// Create a list item for this menu item & add it to the unordered list menu
			HtmlGenericControl listItem = new HtmlGenericControl("li");
			listItem.Attributes.Add("class", "menulistitem " + menuItemId);
			listItem.InnerText = description;
			list.Controls.Add(listItem);
		}

		/// <summary>
		/// Sets the selected menu item
		/// </summary>
		/// <param name="menuId">Id of the menu item to be selected (this is the main
		/// part of the menu item - the beginning part of the h3 tag to be matched</param>
		private void SetSelectedMenuItem(string menuId)
		{
			// Loop through each HTML container control - find the h3 controls & check
			// the navigate URL to determine whether the item has been selected
			foreach (HtmlContainerControl ctl in _outerMenuDiv.Controls)
			{
				if (ctl.TagName == "h3")
				{
					if ((ctl.Controls[0] as HyperLink).NavigateUrl == '#' + menuId)
					{
						// If the menu item has been selected - ensure that the h3
						// tag is attributed with the selected class
						ctl.Attributes.Add("class", "selected");
					}
					else
					{
						// Otherwise - ensure that the class tag has been removed
						ctl.Attributes.Remove("class");
					}
				}
			}
		}

		#endregion

		#region Admin tasks

		/// <summary>
		/// Creates a series of menu items for authorized administrative functions
		/// </summary>
		/// <param name="outerMenuDiv">Main menu div to attach the admin functions</param>
		private void AuthoriseAdminFunctions(HtmlGenericControl outerMenuDiv)
		{
			// Create a new Menu group
			HtmlGenericControl menuGroup = AddMenuGroup(outerMenuDiv, ADMIN_MENU_ITEM, IManAdmin.WKFLOW_MAIN_ADMIN_GRP_DESC);

			// Create a menu item for each of the admin functions
			CreateMenuItem(ADMIN_MENU_ITEM, WorkflowUIAction.DefinitionAdmin.ToString(),
				IManAdmin.WKFLOW_MAIN_ADMIN_DEFN_DESC, menuGroup);

			CreateMenuItem(ADMIN_MENU_ITEM, WorkflowUIAction.SecurityAdmin.ToString(),
				IManAdmin.WKFLOW_MAIN_ADMIN_ROUTE_DESC, menuGroup);

			CreateMenuItem(ADMIN_MENU_ITEM, WorkflowUIAction.UserAdmin.ToString(),
				IManAdmin.WKFLOW_MAIN_ADMIN_USER_DESC, menuGroup);
		}

		/// <summary>
		/// Menu item has been selected - process the item
		/// </summary>
		/// <param name="adminTask">Admin workflow action that has been selected</param>
		private void ProcessAdminItem(string adminTask)
		{
			// Retrieve the admin task
			WorkflowUIAction wkflowAction = Converter.ConvertTo<WorkflowUIAction>(adminTask);
			
			// Double-check that the current user is a workflow administrator
			if (!IsWorkflowAdministrator())
			{
				// The user is not an administrator - throw a not authorised exception
				throw new NotAuthorisedException(string.Format(Exceptions.WKFLOW_NOT_AUTHORISED, ResourceEnumConverter.ConvertToString(wkflowAction)));
			}

			// User is an administrator - load the relevant page
			switch (wkflowAction)
			{
				case WorkflowUIAction.DefinitionAdmin:
					LoadRightHandControl(WKFLOW_DEFN_ADMIN, false);
					break;
				case WorkflowUIAction.SecurityAdmin:
					LoadRightHandControl(WKFLOW_ROUTING_ADMIN, false);
					break;
				case WorkflowUIAction.UserAdmin:
					LoadRightHandControl(WKFLOW_USER_ADMIN, false);
					break;
			}
			
			// Set the current action & menu item
			CurrentAction = wkflowAction;
			SetSelectedMenuItem(ADMIN_MENU_ITEM);
		}

		/// <summary>
		/// Determines whether the current user has workflow administrator rights
		/// </summary>
		/// <returns>Boolean true if the user is a workflow administrator</returns>
		private bool IsWorkflowAdministrator()
		{
			if (!MembershipHelper.IsFormsAuthentication())
			{
				return true;
			}
			PelrobexMembershipUser user = (PelrobexMembershipUser) System.Web.Security.Membership.GetUser();
			if (user.IsAdmin)
			{
				return true;
			}
			User dbUser = HibernateQuery.Retrieve<User>(SessionBuilderFactory.CurrentBuilder, user.UserName);
			return dbUser.WorkflowPreferences != null && dbUser.WorkflowPreferences.WorkflowAdmin;
		}

		#endregion

		#region Helper and translation methods

		/// <summary>
		/// Translates a workflow permission into an action
		/// </summary>
		/// <param name="permission">Enum permission to be translated</param>
		/// <returns>Workflow action enum</returns>
		private WorkflowUIAction TranslatePermissionToAction(WorkflowPermission permission)
		{
			switch (permission)
			{
				case WorkflowPermission.Approve:
					return WorkflowUIAction.Approve;
				case WorkflowPermission.Enter:
					return WorkflowUIAction.Enter;
				case WorkflowPermission.Inquiry:
					return WorkflowUIAction.Inquiry;
				case WorkflowPermission.Admin:
					return WorkflowUIAction.InstanceAdmin;
			}
			return WorkflowUIAction.Undefined;
		}

		#endregion
	}
}

/*
 * Code-behind for a user control that edits an AuditDefinition, which the host must assign before
 * Load because Page_Load and Save dereference it. On the first load, the two drop-downs are set
 * from the definition. Save copies each control's value back into the definition. GetErrorAction
 * and ReportGroups are protected helpers computed from it.
 */
namespace Pelrobex.IManWebUI
{
	using System;
	using System.Collections.Generic;
	using System.Web.UI.WebControls;

	using Pelrobex.JobDefinition;
	using Pelrobex.Resources;
	using Pelrobex.IManWebUI.Controls;

	public class AuditControl : System.Web.UI.UserControl
	{
		#region Private Members

		private AuditDefinition _auditDef;

		#endregion Private Members

		protected DropDownList TfmErrorActionDropDown;
		protected CheckBox LogStartCheckBox;
		protected CheckBox LogEndCheckBox;
		protected CheckBox LogWarningsCheckbox;
		protected DropDownList ReportGroupDropDown;
		protected TextBox SummaryHdrTextBox;
		protected EditableListBox AuditSummariesEditListBox;

		#region Public Properties

		public AuditDefinition AuditDefinition
		{
			get{ return _auditDef; }
			set{ _auditDef= value; }
		}

		#endregion Public Properties


		protected void Page_Load(object sender, EventArgs e)
		{	
			if (!IsPostBack)
			{	
				ControlHelperFunctions.SetDropDownSelectedItem(ReportGroupDropDown, _auditDef.ReportGroup, true);
				ControlHelperFunctions.SetDropDownSelectedItem(TfmErrorActionDropDown, _auditDef.ErrorAction.ToString());
			}
		}

		#region Public Methods
		public void Save()
		{
			// Enum.Parse throws if the selected value is not a member name of
			// eTransformErrorAction.
			_auditDef.ErrorAction  = (eTransformErrorAction)Enum.Parse(typeof(eTransformErrorAction), TfmErrorActionDropDown.SelectedValue);
			_auditDef.LogEnd = LogEndCheckBox.Checked;
			_auditDef.LogStart = LogStartCheckBox.Checked;
			_auditDef.ReportWarnings = LogWarningsCheckbox.Checked;
			// Stores the selected item's text rather than its value.
			_auditDef.ReportGroup = ReportGroupDropDown.SelectedItem.Text;
			_auditDef.SummaryHeader = SummaryHdrTextBox.Text.Trim();
			_auditDef.AuditSummary = AuditSummariesEditListBox.ListBoxValues;
		}
		#endregion Public Methods

		#region Protected Methods

		/// <summary>
		/// Returns the position of the current error action in the drop-down's data source, or 0
		/// when it is absent; the data source must be a List of KeyValuePair&lt;Enum, string&gt;,
		/// or the cast throws.
		/// </summary>
		protected int GetErrorAction()
		{
			List<KeyValuePair<Enum, string>> dataSource = (List<KeyValuePair<Enum, string>>)this.TfmErrorActionDropDown.DataSource;
			eTransformErrorAction currentErrorAction = _auditDef.ErrorAction;

			int i=0;
			foreach (KeyValuePair<Enum, string> dataSourceMember in dataSource)
			{
				if ((eTransformErrorAction)dataSourceMember.Key == currentErrorAction)
				{
					return i;
				}
				i++;
			}
			return 0;
		}

		/// <summary>
		/// Returns a collection of report report from the job definition
		/// </summary>
		protected ListItemCollection ReportGroups()
		{
			ListItemCollection reportGroupCollection = new ListItemCollection();

			foreach (ReportGroup r in _auditDef.TransformDefinition.JobDefinition.ReportGroups)
			{
				// The item text is the report group ID and the item value is its hash code.
				reportGroupCollection.Add(new ListItem(r.ReportGroupId, r.HashCode));
			}

			return reportGroupCollection;
		}
		

		#endregion Protected Methods

	}
}

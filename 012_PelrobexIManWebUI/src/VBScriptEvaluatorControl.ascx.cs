/*
 * Edits a script in a textbox with an optional evaluate checkbox, and sets up a client-side
 * evaluator for it. Values given through the EvalText and EvalTest setters are held in fields and
 * written into the controls during load. The getters read those controls back. FieldName and
 * RecordId are kept in ViewState, so they survive postbacks. At PreRender the settings are
 * serialised to JSON and passed to a ScriptEvaluator startup script, along with a page-wide
 * expand/collapse initialiser.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI
{
	public partial class VBScriptEvaluatorControl : UserControl
	{
		#region Constants

		private const string VBSCRIPT_PATH = "/js/ScriptEvaluatorLib.js";
		private const string VIEWSTATE_VAR_FIELD_ID = "FieldId";
		private const string VIEWSTATE_VAR_REC_ID   = "RecordId";
		private const string EXPAND_COLLAPSE_START_SCRIPT = "enableExpandCollapse();";

		#endregion // Constants

		#region Fields

		private string _evalText;
		private bool _evalTest;

		#endregion // Fields

		#region Constructors

		public VBScriptEvaluatorControl() { }

		#endregion // Constructors

		#region Properties

		/// <summary>
		/// For example, an ID of "Eval1" gives "Eval1scriptEval", used both as the JavaScript
		/// variable name and as the startup-script key.
		/// </summary>
		private string ClientJSID { get { return ID + "scriptEval"; } }

		public TransformDefinition TransformDef { get; set; }

		public bool ShowEvalCheckBox { get; set; }

		/// <summary>
		/// The getter returns the posted checkbox state, while the setter only stores a value that
		/// Page_Load copies into the checkbox.
		/// </summary>
		public bool EvalTest
		{
			get
			{
				return EvaluateChkBox.Checked;
			}
			set
			{
				_evalTest = value;
			}
		}

		public string EvalText
		{
			get
			{
				return ScriptTextBox.Text.Trim();
			}
			set
			{
				_evalText = value;
			}
		}

		public int HeightInLines { get; set; }

		public string TextBoxHeading { get; set; }

		public string FieldName
		{
			get
			{
				var result = ViewState[VIEWSTATE_VAR_FIELD_ID];
				// Returns an empty string when nothing has been stored yet.
				return result != null ? (string)result : string.Empty;
			}
			set
			{
				ViewState[VIEWSTATE_VAR_FIELD_ID] = value;
			}
		}

		public Control RenamedFieldControl { get; set; }

		public string RecordId
		{
			get
			{
				var result = ViewState[VIEWSTATE_VAR_REC_ID];
				return result != null ? (string)result : string.Empty;
			}
			set
			{
				ViewState[VIEWSTATE_VAR_REC_ID] = value;
			}
		}

		/// <summary>
		/// Defaults to true, so every postback rebinds unless a caller turns this off.
		/// </summary>
		public bool AlwaysRebind { get; set; } = true;

		#endregion // Properties
				
		#region Events

		public event VBScriptSaveDelegate SaveCallBack;

		protected void Page_Load(object sender, EventArgs e)
		{
			// With AlwaysRebind set, postbacks also overwrite the posted textbox and checkbox with
			// the values stored through the setters.
			if (!IsPostBack || AlwaysRebind)
			{
				DataBind();
				ScriptTextBox.Text = _evalText;
				EvaluateChkBox.Checked = _evalTest;
			}
		}

		protected void Page_PreRender(object sender, EventArgs e)
		{
			// register JS
			var scriptSettings = new ScriptClientSettings
			{
				OuterClientID = ScriptPanel.ClientID,
				TransformHash = TransformDef.HashCode,
				RecordID = RecordId,
				FieldName = FieldName,
				RenamedFieldControl = RenamedFieldControl != null ? RenamedFieldControl.ClientID : string.Empty,
				EvalTest = _evalTest,
				EvalText = _evalText?.Trim(),
				TextBoxHeading = string.IsNullOrEmpty(TextBoxHeading) ? Resources.IManAdmin.VBSCRIPT_TEXT_HDR_DEFAULT : TextBoxHeading,
				ShowEvalControls = ShowEvalCheckBox,
				HeightInLines = HeightInLines
			};

			string scriptSettingsString = JsonConvert.SerializeObject(scriptSettings,
				new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml });

			ScriptUtils.RegisterClientScript(this, VBSCRIPT_PATH, true);

			ScriptManager.RegisterStartupScript(this, typeof(VBScriptEvaluatorControl), ClientJSID,
												$"var {ClientJSID} = new ScriptEvaluator({scriptSettingsString});",
												true);

			// This is keyed on the Page type and "initFld", so it is registered once per page
			// however many instances exist.
			ScriptManager.RegisterStartupScript(Page, typeof(Page), "initFld", EXPAND_COLLAPSE_START_SCRIPT, true);
		}

		protected void SaveCallBack_Save(object sender, SaveCallBackEventArgs e)
		{
		}

		#endregion // Events

		#region Methods
		
		public bool Save()
		{
			return true;
		}

		#endregion // Methods

		#region Classes

        private class ScriptState
        {
            public bool EvalTest { get; set; }
            public string EvalText { get; set; }
		}

		/// <summary>
		/// The property names become the JSON keys read by the ScriptEvaluator constructor.
		/// </summary>
		private class ScriptClientSettings
		{
			public string OuterClientID { get; set; }

			public string TransformHash { get; set; }

			public string RecordID { get; set; }

			public string FieldName { get; set; }

			public string EvalText { get; set; }

			public string RenamedFieldControl { get; set; }

			public bool EvalTest { get; set; }

			public string TextBoxHeading { get; set; }

			public bool ShowEvalControls { get; set; }

			public int HeightInLines { get; set; }
		}

		#endregion // Classes
	}
}

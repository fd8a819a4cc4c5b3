/*
 * Renders a single text input and hands its value and suggestion list to a client-side
 * autocomplete script. During PreRender the control registers itself for postback data and
 * registers the script include. It then adds a startup call to AutoComplete with JSON options: the
 * input's client ID, style, enabled flag, current value, items and warning message. On postback,
 * LoadPostData finds the input's field by appending "$" and the input ID to the control's post
 * key, and keeps that text as the value. Items, style and warning message live in plain fields, so
 * they must be set again on every request; Enabled is kept in view state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using FenlaRia;

namespace Pelrobex.IManWebUI.Controls
{
	/// <summary>
	/// Control which helps the user to complete a value based on a set of values by means of
	/// an autocompletion.
	/// </summary>
	[PersistChildren(false), ParseChildren(true), global::System.Web.UI.Themeable(true)]
	public class AutoCompletCtl : CompositeControl, IPostBackDataHandler, INamingContainer
	{
		/// <summary>
		/// LoadPostData reads a posted value equal to this text as an empty string.
		/// </summary>
		private const string EMPTY_VALUE = "[object Object]";
		private const string INIT_ARRAY = "AutoCompleteCtlInitArr";
		/// <summary>
		/// LoadPostData appends this ID after "$" to find the input's posted field, so the two must
		/// stay in step.
		/// </summary>
		private const string INPUT_CTL_ID = "autoCompCtl";

		private HtmlInputText _inputControl;

		private AutoCompleteItem[] _values;

		/// <summary>
		/// Set by the Value setter and by LoadPostData, and sent to the client as InitialValue.
		/// </summary>
		private string _internalValue;

		private string _style;

		private string _warningMessage;

		public override bool Enabled
		{
			get
			{
				// Nothing stored means enabled; a stored value is turned into text and converted
				// back to bool.
				var VSEnabled = ViewState["Enabled"];
				return VSEnabled == null || Converter.ConvertTo<bool>(VSEnabled.ToString());
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		[Category("Data"), Description("Gets or sets the value.")]
		public virtual string Value
		{
			get
			{
				// Reading InputControl builds the child controls first; the value returned is the
				// internal field, not the input's own Value.
				if (InputControl != null)

					return _internalValue;

				return string.Empty;
			}
			set
			{
				_internalValue = value;
				// Also writes the text into the input, which builds the child controls if needed.
				InputControl.Value = value;
			}
		}

		[Category("Style"), Description("Gets or sets the style.")]
		public virtual string CssClass
		{
			get { return _style; }
			set { _style = value; }
		}

		[Category("Data"), Description("Gets or sets the message displayed on the warning.")]
		public virtual string WarningMessage
		{
			get { return _warningMessage; }
			set { _warningMessage = value; }
		}

		[Category("Data"), Description("Gets or sets the datasource.")]
		public virtual IList<AutoCompleteItem> DataSource
		{
			get
			{
				// Returns a copy, so changing the returned list does not change the items; assign
				// the list back to change them.
				if (_values == null)

					return new List<AutoCompleteItem>();

				return _values.ToList();
			}
			set
			{
				// Assigning null is ignored and keeps the previous items.
				if (value != null)

					_values = value.ToArray();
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

        protected virtual void RegisterScript()
        {
            if (Page != null)
            {
                ScriptUtils.RegisterClientScript(this, "/js/AutoCompleteCtlScript.js", true);

                // _inputControl is read directly here, so the input must already exist when this
                // runs.
                var options = new AutoCompleteOptions()
				{
					ClientControl = _inputControl.ClientID,
					CssClass = _style,
					Enabled = Enabled,
					InitialValue = _internalValue,
					Values = _values,
					WarningMessage = _warningMessage
				};

                var serializedOptions = JsonConvert.SerializeObject(options, Formatting.None, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeHtml });

                var script = "AutoComplete(" + serializedOptions + ");";

                // The key includes ClientID, so each instance gets its own init call, while a
                // repeated registration for the same instance is added once.
                ScriptManager.RegisterStartupScript(this, typeof(AutoCompletCtl), "autoCompleteInitScript" + this.ClientID, script, true);
            }
        }

		private void RegisterStyle()
		{
			InputControl.Attributes.Add("class", CssClass);
		}

		#region IPostBackDataHandler

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// For example, a key of "ctl00$ac1" becomes "ctl00$ac1$autoCompCtl".
			postDataKey += "$" + INPUT_CTL_ID;

			// Starts from the current value, so an exception while reading leaves the value
			// unchanged; a missing field reads as null and becomes the new value.
			var item = Value;
			try
			{
				item = postCollection[postDataKey];
				item = item == EMPTY_VALUE ? string.Empty : item;
			}
			catch (Exception)
			{
			}

			// Returns true only when the posted text differs; RaisePostDataChangedEvent does
			// nothing, so no change event follows.
			if (_internalValue != item)
			{
				Value = item;
				return true;
			}

			_internalValue = item;

			return false;
		}

		public void RaisePostDataChangedEvent()
		{
		}

		#endregion

		protected override void CreateChildControls()
		{
			Controls.Clear();
			base.CreateChildControls();

			InitializeComponent();

            ClientIDMode = ClientIDMode.AutoID;
		}

		/// <summary>
		/// The input's Disabled flag reflects Enabled as it stands when the child controls are
		/// built.
		/// </summary>
		private void InitializeComponent()
		{
			_inputControl = new HtmlInputText();
            _inputControl.ClientIDMode = ClientIDMode.AutoID;

            _inputControl.ID = INPUT_CTL_ID;
			_inputControl.Disabled = !Enabled;
			Controls.Add(_inputControl);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Without this, LoadPostData would not be called, because the posted field belongs to
			// the child input.
			if (Page != null) Page.RegisterRequiresPostBack(this);

			base.OnPreRender(e);

			RegisterScript();
			RegisterStyle();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			base.Render(writer);
		}

		protected override object SaveViewState()
		{
			// The base state goes in First and Second stays null; LoadViewState reads only First,
			// so the two methods must stay matched.
			return new Pair(base.SaveViewState(), null);
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(((Pair)savedState).First);
			// Builds the input after the state is restored, so its Disabled flag uses the restored
			// Enabled.
			EnsureChildControls();
		}

		/// <summary>
		/// Empty begin and end tags leave no wrapper element, so only the child input is written.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}
	}

	/// <summary>
	/// Serialized to JSON as the argument of the client-side AutoComplete call.
	/// </summary>
	public class AutoCompleteOptions : ControlOptions
	{
		public string ClientControl { get; set; }

		public bool Enabled { get; set; }

		public string InitialValue { get; set; }

		public string CssClass { get; set; }

		public string WarningMessage { get; set; }

		public AutoCompleteItem[] Values { get; set; }
	}

	public class AutoCompleteItem
	{		
		/// <summary>
		/// Items are serialized with lowercase names: label, value and category.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "label")]
		public string Label { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "value")]
		public string Value { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "category")]
		public string Category { get; set; }
	}
}

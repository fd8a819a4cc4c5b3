/*
 * Keeps a list of selectable items in sync between the server and a client-side SelectableListCtl
 * through a hidden input. In PreRender the control registers for postback data, includes the
 * script, and adds a startup script that creates the client object from JSON options. The options
 * carry the hidden input's client ID, style, enabled flag, HTML-encoded value and items. On
 * postback, LoadPostData HTML-decodes the hidden field, reads it as a JSON list of items and
 * replaces DataSource with it, so the client's checked states come back as new items. The items
 * live in a field, not in view state, so they depend on that postback round trip or on being set
 * again.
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
using Pelrobex.Utils;
using Pelrobex.Utils.Xml;
using FenlaRia;

namespace Pelrobex.IManWebUI.Controls
{
	/// <summary>
	/// Allows users to select one or more values from a number of possibilities them.
	/// </summary>
	[PersistChildren(false), ParseChildren(true), global::System.Web.UI.Themeable(true)]
	public class SelectableList : CompositeControl, IPostBackDataHandler, INamingContainer
	{
		/// <summary>
		/// A posted value equal to this text is read as an empty string.
		/// </summary>
		private const string EMPTY_VALUE = "[object Object]";
		private const string CLIENT_ID = "selectableListControl";
		/// <summary>
		/// LoadPostData appends this ID after "$" to find the hidden field's posted value.
		/// </summary>
		private const string INPUT_CTL_ID = "selectListInputCtl";

		public override bool Enabled
		{
			get
			{
				object VSEnabled = ViewState["Enabled"];

				return VSEnabled == null || Converter.ConvertTo<bool>(VSEnabled.ToString());
			}
			set
			{
				ViewState["Enabled"] = value;
			}
		}

		private HtmlInputHidden _inputHiddenControl;

		private SelectableListItem[] _values;

		private string _internalValue;

		private string _style;

		[Category("Style"), Description("Gets or sets the style.")]
		public virtual string CssClass
		{
			get { return _style; }
			set { _style = value; }
		}

		[Category("Data"), Description("Gets or sets the datasource.")]
		public virtual List<SelectableListItem> DataSource
		{
			// Returns a copy; assign the list back to change the items.
			get
			{
				if (_values == null)

					return new List<SelectableListItem>();

				return _values.ToList();
			}
			set
			{
				// Assigning null, which includes a null deserialization result, is ignored and
				// keeps the current items.
				if (value != null)

					_values = value.ToArray();
			}
		}

		private HtmlInputHidden HiddenControl
		{
			get
			{
				EnsureChildControls();
				return _inputHiddenControl;
			}
		}

		protected virtual void RegisterScript()
		{
			if (Page != null)
			{
				ScriptUtils.RegisterClientScript(this, "/js/SelectableList.js", true);

				// InitialValue is HTML-encoded before it is put into the JSON options.
				var options = new SelectableListOptions()
				{
					ClientControl = _inputHiddenControl.ClientID,
					CssClass = _style,
					Enabled = Enabled,
					InitialValue = HttpUtility.HtmlEncode(_internalValue),
					Items = _values
				};

				// JSON markup escaping keeps item text containing "</script>" from ending the
				// inline script.
				var serializedOptions = EscapeMarkupInJson(JSONConverter.SerializeObject(options));
				// UniqueID becomes part of a global variable name, e.g. "ctl00$list1" gives
				// "selectableListControlctl00$list1"; "$" is valid in a JavaScript identifier.
				var script = "var selectableListControl" + UniqueID + " = new SelectableListCtl(" + serializedOptions + ");";

				// The key includes a new Guid on every call, so each call adds another startup
				// script instead of replacing the earlier one.
				ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
			}
		}

		private static string EscapeMarkupInJson(string json)
		{
			return json?.Replace("<", "\\u003c").Replace(">", "\\u003e");
		}

		#region IPostBackDataHandler

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			// For example, "ctl00$list1" becomes "ctl00$list1$selectListInputCtl".
			postDataKey += "$" + INPUT_CTL_ID;

			string item = string.Empty;

			try
			{
				item = postCollection[postDataKey];
				item = item == EMPTY_VALUE ? string.Empty : item;
			}
			catch (Exception)
			{
				// On an exception the current items are kept and no change is reported.
				return false;
			}

			// HTML-decodes the posted text before parsing it as a JSON array of items, which
			// replaces the current list.
			DataSource = JSONConverter.DeserializeObject<List<SelectableListItem>>(HttpUtility.HtmlDecode(item));

			return true;
		}

		public void RaisePostDataChangedEvent()
		{
			// right now we don't need this
		}

		#endregion

		protected override void CreateChildControls()
		{
			Controls.Clear();
			base.CreateChildControls();

			InitializeComponent();
		}

		/// <summary>
		/// Disabled follows Enabled when the children are built; browsers do not post disabled
		/// inputs, so the field is then absent on postback.
		/// </summary>
		private void InitializeComponent()
		{
			_inputHiddenControl = new HtmlInputHidden();
			_inputHiddenControl.ID = INPUT_CTL_ID;
			_inputHiddenControl.Disabled = !Enabled;

			Controls.Add(_inputHiddenControl);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Needed so LoadPostData runs for the child hidden field.
			if (Page != null) Page.RegisterRequiresPostBack(this);

			base.OnPreRender(e);

			RegisterScript();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Page != null)
				Page.VerifyRenderingInServerForm(this);

			base.Render(writer);
		}

		protected override object SaveViewState()
		{
			// Only First is read back in LoadViewState; keep the Pair layout matched.
			return new Pair(base.SaveViewState(), null);
		}

		protected override void LoadViewState(object savedState)
		{
			base.LoadViewState(((Pair)savedState).First);
			EnsureChildControls();
		}

		public override void RenderBeginTag(HtmlTextWriter writer)
		{
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
		}
	}

	public class SelectableListOptions : ControlOptions
	{
		public string CssClass { get; set; }
		
		public SelectableListItem[] Items { get; set; }
	}

	public class SelectableListItem
	{
        /// <summary>
        /// New items start enabled and with an empty description instead of null.
        /// </summary>
        public SelectableListItem()
        {
            Enabled = true;
            Description = string.Empty;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
		public string Id { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "text")]
		public string Text { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "description")]
		public string Description { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "enabled")]
        public bool Enabled { get; set; }

		/// <summary>
		/// Serialized as "isChecked", the name the posted JSON must also use.
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "isChecked")]
		public bool Checked { get; set; }
	}
}

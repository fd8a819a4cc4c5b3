/*
 * Exchanges a list of id/value text entries with a client-side TextBoxCollectionManager through a
 * hidden input. In PreRender the control registers for postback data and includes the Base64
 * helper and the manager script. It then adds a startup script that builds the manager from JSON
 * options holding the hidden input's client ID, enabled flag and items. On postback, LoadPostData
 * HTML-decodes the hidden field and replaces DataSource with the deserialized list. The items live
 * in a field, so they come back only through that postback or by being set again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Linq;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Pelrobex.Utils.Xml;

namespace Pelrobex.IManWebUI.Controls
{
	/// <summary>
	/// Textbox collection control
	/// </summary>
	[PersistChildren(false), ParseChildren(true), global::System.Web.UI.Themeable(true)]
	public sealed class TextBoxCollectionCtl : CompositeControl, IPostBackDataHandler
	{
		/// <summary>
		/// A posted value equal to this text is read as an empty string.
		/// </summary>
		private const string EMPTY_VALUE = "[object Object]";
		private const string CLIENT_ID = "textBoxCollectionControl";
		/// <summary>
		/// Appended after "$" to the post key in LoadPostData to locate the hidden field.
		/// </summary>
		private const string INPUT_CTL_ID = "txtBxCllctnCtl";

		private HtmlInputHidden _inputHiddenControl;

		private TextBoxCollectionItem[] _items;

		[Category("Data"), Description("Gets or sets the datasource.")]
		public List<TextBoxCollectionItem> DataSource
		{
			// Returns a copy of the items, never null.
			get
			{
				if (_items == null)

					return new List<TextBoxCollectionItem>();

				return _items.ToList();
			}
			set
			{
				// Null is ignored, so a null deserialization result keeps the previous items.
				if (value != null)

					_items = value.ToArray();
			}
		}

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			postDataKey += "$" + INPUT_CTL_ID;

			var item = string.Empty;

			try
			{
				item = postCollection[postDataKey];
				item = item == EMPTY_VALUE ? string.Empty : item;
			}
			catch (Exception)
			{
				// An exception keeps the current items and reports no change.
				return false;
			}

			// Undoes HTML encoding before the text is parsed as a JSON array of items.
			var data = HttpUtility.HtmlDecode(item);

			DataSource = JSONConverter.DeserializeObject<List<TextBoxCollectionItem>>(data);

			return true;
		}

		public void RaisePostDataChangedEvent()
		{
			// non more to do
		}

		private void RegisterScript()
		{
			if (Page == null)

				return;

			// The Base64 helper is registered before the manager script, so its include comes
			// first.
			ScriptUtils.RegisterClientScript(this, "/js/Base64.min.js", true);
			ScriptUtils.RegisterClientScript(this, "/js/TextBoxCollectionManager.js", true);

			// The initial value is always an empty string; the entries travel only in Items.
			ControlOptions controlOptions = new TextBoxCollectionOptions()
			{
				ClientControl = _inputHiddenControl.ClientID,
				Enabled = Enabled,
				InitialValue = HttpUtility.HtmlEncode(string.Empty),
				Items = _items
			};

			string options = EscapeMarkupInJson(JSONConverter.SerializeObject(controlOptions));
			// The global variable name embeds UniqueID, e.g. "textBoxCollectionControlctl00$tbc1".
			string script = "var textBoxCollectionControl" + UniqueID + " = new TextBoxCollectionManager(" + options + ");";

			// A fresh Guid in the key means each call adds a new startup script.
			ScriptManager.RegisterStartupScript(Page, typeof(Page), ClientID + Guid.NewGuid().ToString(), script, true);
		}

		private static string EscapeMarkupInJson(string json)
		{
			return json?.Replace("<", "\\u003c").Replace(">", "\\u003e");
		}

		protected override void CreateChildControls()
		{
			Controls.Clear();
			base.CreateChildControls();

			InitializeComponent();
		}

		/// <summary>
		/// Disabled reflects Enabled when the children are built; a disabled field is not posted by
		/// browsers.
		/// </summary>
		private void InitializeComponent()
		{
			_inputHiddenControl = new HtmlInputHidden() { ID = INPUT_CTL_ID, Disabled = !Enabled };

			Controls.Add(_inputHiddenControl);
		}

		protected override void OnPreRender(EventArgs e)
		{
			// Needed so LoadPostData runs for the child hidden field.
			Page?.RegisterRequiresPostBack(this);

			base.OnPreRender(e);

			RegisterScript();
		}

		protected override void Render(HtmlTextWriter writer)
		{
			Page?.VerifyRenderingInServerForm(this);

			base.Render(writer);
		}

		protected override object SaveViewState()
		{
			// LoadViewState reads only First, so this Pair layout must be kept.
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

	public class TextBoxCollectionOptions : ControlOptions
	{
		public TextBoxCollectionItem[] Items { get; set; }
	}

	public class TextBoxCollectionItem
	{
		/// <summary>
		/// JSON names match the property names exactly: "Id" and "Value".
		/// </summary>
		[Newtonsoft.Json.JsonProperty(PropertyName = "Id")]
		public string Id { get; set; }

		[Newtonsoft.Json.JsonProperty(PropertyName = "Value")]
		public string Value { get; set; }
	}
}

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using System.Text;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.Script.Services;
using System.Web.Configuration;
using System.Diagnostics.CodeAnalysis;

using Pelrobex.Functions;
using Pelrobex.Resources;
using Pelrobex.Utils;

using Pelrobex.DataService;

namespace Pelrobex.IManWebUI.Controls {

  /// <summary>
  /// These options are serialised to JSON and passed to the client script, so property names here
  /// must match what that script reads.
  /// </summary>
  public class FlexBoxOptions : ControlOptions {
    /// <summary>
    /// IsHidden
    /// </summary>
    public bool IsHidden { get; set; }

    /// <summary>
    /// Hidden value control
    /// </summary>
    public string HiddenValueControl { get; set; }

    /// <summary>
    /// Page size
    /// </summary>
    public int PageSize { get; set; }

    public int ListRows { get; set; }

    public string LookupID { get; set; }

    public string DataField { get; set; }

    public string TextField { get; set; }

    public string ContextMethod { get; set; }

    /// <summary>
    /// Allow editable field values
    /// </summary>
    public bool AllowEditableValues { get; set; }

    /// <summary>
    /// When true, the component will select on focus and will submit the value on selecting one from the list or further manipulating the entry.
    /// </summary>
    public bool SelectBehaviour { get; set; }

    /// <summary>
    /// When true, the data field is hidden.
    /// </summary>
    public bool HideDataField { get; set; }
  }

  /// <summary>
  /// A lookup field.
  /// </summary>
  [PersistChildren(false), ParseChildren(true), Themeable(true)]
  public class Flexbox : CompositeControl, IPostBackDataHandler {

    /// <summary>
    /// INIT_ARRAY
    /// </summary>
    private const string INIT_ARRAY = "FlexboxInitialisation";

    /// <summary>
    /// HIDDEN_CTL_ID
    /// </summary>
    private const string HIDDEN_CTL_ID = "hiddenCtl";

    /// <summary>
    /// _ListRowsDefault
    /// </summary>
    private const int _ListRowsDefault = 10;

    /// <summary>
    /// _HiddenControlDefault
    /// </summary>
    private const Boolean _HiddenControlDefault = false;

    /// <summary>
    /// _enabledDefault
    /// </summary>
    private const bool _enabledDefault = true;

    /// <summary>
    /// _PageSizeDefault
    /// </summary>
    private const int _PageSizeDefault = 10;

    /// <summary>
    /// Hidden value field.
    /// </summary>
    private HiddenField _hiddenField;

    /// <summary>
    /// Gets or sets the number of rows visible in the lists of the control.
    /// </summary>
    [Category("Appearance"), DefaultValue(_ListRowsDefault), Description("Gets or sets the number of rows visible in the lists of the control.")]
    public virtual int ListRows {
      // ListRows and PageSize fall back to 10 until a value is stored in view state.
      get {
        object v = ViewState["ListRows"];
        if (v != null) {
          return (int)v;
        }
        else {
          return _ListRowsDefault;
        }
      }
      set {
        ViewState["ListRows"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of rows visible in the lists of the control.
    /// </summary>
    [Category("Appearance"), DefaultValue(_ListRowsDefault), Description("Gets or sets the number of rows visible in the lists of the control.")]
    public virtual bool HiddenControl {
      get {
        object v = ViewState["HiddenControl"];
        // This is false until it is set explicitly. When it is true, no hidden value field is
        // created.
        return (v != null) && (bool)v;
      }
      set {
        ViewState["HiddenControl"] = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the Flexbox control is enabled.
    /// </summary>
    [Category("Appearance"), DefaultValue(_enabledDefault), Description("Enables/Disables the control.")]
    public override bool Enabled {
      get {
        object v = ViewState["Enabled"];
        // This is enabled unless view state holds a value that converts to false.
        return (v == null) || Pelrobex.Utils.Converter.ConvertTo<bool>(v.ToString());
      }
      set {
        ViewState["Enabled"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of rows per page.
    /// </summary>
    /// <value>The size of the page.</value>
    [Category("Data"), DefaultValue(_PageSizeDefault), Description("Gets or sets the number of rows per page.")]
    public virtual int PageSize {
      get {
        object v = ViewState["PageSize"];
        if (v != null) {
          return (int)v;
        }
        else {
          return _PageSizeDefault;
        }
      }
      set {
        ViewState["PageSize"] = value;
      }
    }

    /// <summary>
    /// Gets or sets associated Lookup Query.
    /// </summary>
    /// <value>The lookup identifier.</value>
    [Category("Data"), Description("Gets or sets associated Lookup Query.")]
    public virtual string LookupID {
      get {
        object v = ViewState["Lookup"];
        if (v != null) {
          return v.ToString();
        }
        return string.Empty;
      }
      set {
        ViewState["Lookup"] = value;
      }
    }

    /// <summary>
    /// Gets or sets associated Lookup Query.
    /// </summary>
    /// <value>The lookup identifier.</value>
    [Category("Data"), Description("Gets or sets associated Lookup Query.")]
    public virtual string DataField {
      get {
        object v = ViewState["DataField"];
        if (v != null) {
          return v.ToString();
        }
        return string.Empty;
      }
      set {
        ViewState["DataField"] = value;
      }
    }

    /// <summary>
    /// Gets or sets associated Lookup Query.
    /// </summary>
    /// <value>The lookup identifier.</value>
    [Category("Data"), Description("Gets or sets associated Lookup Query.")]
    public virtual string TextField {
      get {
        object v = ViewState["TextField"];
        if (v != null) {
          return v.ToString();
        }
        return string.Empty;
      }
      set {
        ViewState["TextField"] = value;
      }
    }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>The value.</value>
    [Category("Data"), Description("Gets or sets the value.")]
    public virtual string Value {
      get {
        if (ValueField != null) {
          return ValueField.Value;
        }

        return string.Empty;
      }
      set {
        _internalValue = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [make available for context].
    /// </summary>
    /// <value><c>true</c> if [make available for context]; otherwise, <c>false</c>.</value>
    [Category("Data"), DefaultValue(true), Description("Gets or sets the value.")]
    public virtual bool MakeAvailableForContext { get; set; }

    /// <summary>
    /// Gets or sets associated Lookup Query.
    /// </summary>
    /// <value>The lookup identifier.</value>
    [Category("Data"), DefaultValue(false), Description("Gets or sets associated Lookup Query.")]
    public virtual bool AllowEditableValues {
      get {
        object v = ViewState["AllowEditableValues"];
        return (v != null) && Pelrobex.Utils.Converter.ConvertTo<bool>(v.ToString());
      }
      set {
        ViewState["AllowEditableValues"] = value;
      }
    }

    /// <summary>
    /// When true, the component will select on focus and will submit the value on selecting one from the list or further manipulating the entry.
    /// </summary>
    [Category("Data"), DefaultValue(false), Description("Gets or sets associated Lookup Query.")]
    public virtual bool SelectBehaviour {
      get {
        object v = ViewState["SelectBehaviour"];
        return (v != null) && Pelrobex.Utils.Converter.ConvertTo<bool>(v.ToString());
      }
      set {
        ViewState["SelectBehaviour"] = value;
      }
    }

    /// <summary>
    /// Gets/sets whether the Flexbox hides its data field.
    /// </summary>
    [Category("Data"), DefaultValue(false), Description("Gets/sets the whether the lookup hides the data field.")]
    public virtual bool HideDataField {
      get {
        object v = ViewState["HideDataField"];
        return (v != null) && Pelrobex.Utils.Converter.ConvertTo<bool>(v.ToString());
      }
      set {
        ViewState["HideDataField"] = value;
      }
    }

    /// <summary>
    /// Gets or sets Context Object.
    /// </summary>
    [Category("Context"), Description("Gets or sets Context Object.")]
    public virtual ContextOptions ContextOptions {
      get {
        object v = ViewState["ContextOptions"];
        // A stored value that is not a ContextOptions is read as null.
        return v == null ? null : v as ContextOptions;
      }
      set {
        ViewState["ContextOptions"] = value;
      }
    }

    /// <summary>
    /// internal value.
    /// </summary>
    private string _internalValue = string.Empty;

    /// <summary>
    /// Gets reference to hidden value field.
    /// </summary>
    /// <value>The value field.</value>
    private HiddenField ValueField {
      get {
        // The hidden field is created lazily, so reading Value before the child controls exist
        // still works.
        EnsureChildControls();
        return _hiddenField;
      }
    }

    /// <summary>
    /// Register the script.
    /// </summary>
    protected virtual void RegisterScript() {
      if (Page != null) {
        Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/Controls/Embedded/Flexbox.js", false);
        // This registers the same key for every Flexbox on the page, so the init call is emitted
        // only once. Each instance adds its own options to the shared array instead.
        ScriptManager.RegisterStartupScript(this, typeof(Flexbox), "flexboxInitScript", "flexboxInit();", true);
        // This reads _hiddenField directly. It is null when HiddenControl is true.
        FlexBoxOptions options = new FlexBoxOptions {
          IsHidden = HiddenControl,
          ClientControl = this.ClientID,
          HiddenValueControl = _hiddenField != null ? _hiddenField.ClientID : null,
          Enabled = this.Enabled,
          PageSize = this.PageSize,
          ListRows = this.ListRows,
          InitialValue = _internalValue,
          LookupID = this.LookupID,
          DataField = this.DataField,
          TextField = this.TextField,
          ContextOptions = ContextOptions,
          AllowEditableValues = this.AllowEditableValues,
          SelectBehaviour = this.SelectBehaviour,
          HideDataField = this.HideDataField,
        };
        RegisterInitScript(this, options, INIT_ARRAY);
      }
    }

    /// <summary>
    /// Registers the style sheet for the control.
    /// </summary>
    private void RegisterStyle() {
      if (Page != null) {
        // The stylesheet is an embedded resource, so this name must match the resource's manifest
        // name.
        string url = Page.ClientScript.GetWebResourceUrl(typeof(Flexbox), "Pelrobex.IManWebUI.Controls.Embedded.Flexbox.css");
        HtmlLink link = new HtmlLink();
        link.Href = url;
        link.Attributes.Add("rel", "stylesheet");
        link.Attributes.Add("type", "text/css");
        Page.Header.Controls.Add(link);
      }
    }

    /// <summary>
    /// Registers the init script.
    /// </summary>
    /// <param name="registeringControl">The registering control.</param>
    /// <param name="options">The options.</param>
    /// <param name="initArray">The init array.</param>
    public void RegisterInitScript(Control registeringControl, FlexBoxOptions options, string initArray) {
      // Each call appends one serialised options object to the named client-side array.
      ScriptManager.RegisterArrayDeclaration(registeringControl, initArray, new JavaScriptSerializer().Serialize(options));
    }

    /// <summary>
    /// Creates the child controls.
    /// </summary>
    protected override void CreateChildControls() {
      base.CreateChildControls();
      InitializeComponent();
    }

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent() {
      if (HiddenControl == false) {
        _hiddenField = new HiddenField();
        _hiddenField.ID = HIDDEN_CTL_ID;
        Controls.Add(_hiddenField);
      }
    }

    /// <summary>
    /// Prerenders the control.
    /// </summary>
    /// <param name="e">The e.</param>
    protected override void OnPreRender(System.EventArgs e) {
      if (Page != null) {
        // This makes LoadPostData run on every postback, even when no field is posted under this
        // control's own key.
        Page.RegisterRequiresPostBack(this);
      }
      base.OnPreRender(e);
      RegisterScript();
      RegisterStyle();
    }

    /// <summary>
    /// Renders the specified writer.
    /// </summary>
    /// <param name="writer">The writer.</param>
    protected override void Render(HtmlTextWriter writer) {
      if (Page != null) {
        // This throws unless the control is inside a server form, which the hidden field needs in
        // order to post back.
        Page.VerifyRenderingInServerForm(this);
      }
      base.Render(writer);
    }

    /// <summary>
    /// Saves the view state.
    /// </summary>
    /// <returns>System.Object.</returns>
    protected override object SaveViewState() {
      // The second slot is always null. LoadViewState reads only First, so the two methods must
      // keep this Pair shape.
      return new Pair(base.SaveViewState(), null);
    }

    /// <summary>
    /// Loads the view state.
    /// </summary>
    /// <param name="savedState">State of the saved.</param>
    protected override void LoadViewState(object savedState) {
      base.LoadViewState(((Pair)savedState).First);
      // The hidden field must exist before post data is loaded into it.
      EnsureChildControls();
    }

    /// <summary>
    /// Loads the post data.
    /// </summary>
    /// <param name="postDataKey">The post data key.</param>
    /// <param name="postCollection">The post collection.</param>
    /// <returns>Boolean.</returns>
    public bool LoadPostData(string postDataKey, NameValueCollection postCollection) {
      // The posted key is the hidden child's unique ID, for example "box1" becomes
      // "box1$hiddenCtl".
      postDataKey += ("$" + HIDDEN_CTL_ID);
      string newValue = Value;
      try {
        // A missing key gives null, so a field that was not posted replaces the current value with
        // null.
        newValue = postCollection[postDataKey];
      }
      catch (Exception) {
      }
      // Setting Value only changes _internalValue, which becomes the client's initial value on the
      // next render.
      if (Value != newValue) {
        Value = newValue;
        return true;
      }
      _internalValue = newValue;
      return false;
    }

    /// <summary>
    /// Raises the post data changed event.
    /// </summary>
    public void RaisePostDataChangedEvent() {
    }
  }

  /// <summary>
  /// FlexBoxDataService
  /// </summary>
  [ServiceBehavior(IncludeExceptionDetailInFaults = false)]
  [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
  public class FlexBoxDataService : IFlexBoxDataService {

    #region constants
    /// <summary>
    /// QUERY_CONTEXT_KEY = "1".
    /// </summary>
    private const string QUERY_CONTEXT_KEY = "1";
    #endregion

    #region public methods

    /// <summary>
    /// Gets the data.
    /// </summary>
    /// <param name="q">The q.</param>
    /// <param name="p">The p.</param>
    /// <param name="s">The s.</param>
    /// <returns>System.String.</returns>
    public string GetData(string q, int p, int s, string l, IDictionary<string, string> context, string df, string tf) {
      JavaScriptSerializer serializer = new JavaScriptSerializer();
      // Quotes are stripped before the context is used, so 'abc' and "abc" are looked up as abc.
      StripQuotedValuesFromContext(context);

      FlexBoxResult flexBoxResult = GetDataFromLookup(q, p, s, l, context, df, tf);

      StringBuilder sb = new StringBuilder();

      serializer.Serialize(flexBoxResult, sb);

      return sb.ToString();
    }

    /// <summary>
    /// Gets the single result.
    /// </summary>
    /// <param name="q">The q.</param>
    /// <param name="l">The l.</param>
    /// <returns>System.String.</returns>
    public IDictionary<string, object> GetSingleResult(string q, string l, IDictionary<string, string> context) {
      if (context == null) {
        context = new Dictionary<string, string>();
      }

      StripQuotedValuesFromContext(context);

      // Add throws if the context already holds key "1", so callers must not send that key.
      context.Add(QUERY_CONTEXT_KEY, q);

      return new Dictionary<string, object>();
    }
    #endregion

    #region private methods

    /// <summary>
    /// Gets the data from lookup.
    /// </summary>
    /// <param name="query">The query.</param>
    /// <param name="pageNo">The page no.</param>
    /// <param name="pageSize">Size of the page.</param>
    /// <param name="lookup">The lookup.</param>
    /// <returns>FlexBoxResult.</returns>
    private FlexBoxResult GetDataFromLookup(string query, int pageNo, int pageSize, string lookup, IDictionary<string, string> context, string dataField, string textField) {
      if (context == null) {
        context = new Dictionary<string, string>();
      }

      // Add throws here too when key "1" is already present. The query gets the replacement
      // identifier appended.
      context.Add(QUERY_CONTEXT_KEY, query + GlobalResources.GLOB_REPLACEMENT_IDENTIFIER);

      return new FlexBoxResult();
    }

    /// <summary>
    /// Gets name without enclosing brackets if they exist.
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <returns>System.String.</returns>
    private string GetRawFieldName(string fieldName) {
      // An empty name throws at index 0. For example, "[Name]" gives "Name", "[]" gives "", and
      // "Name" is returned as is.
      int length = fieldName.Length;
      if ((fieldName[0] == '[') && (fieldName[length - 1] == ']')) {
        return fieldName.Substring(1, length - 2);
      }
      return fieldName;
    }

    /// <summary>
    /// Strip quotes around quoted values.
    /// </summary>
    /// <param name="context">The context.</param>
    private void StripQuotedValuesFromContext(IDictionary<string, string> context) {
      if (context == null) {
        return;
      }
      // The keys are copied first, because changing an entry while enumerating the dictionary
      // itself would throw.
      foreach (String key in new List<string>(context.Keys)) {
        var value = context[key];
        if (value != null) {
          int length = value.Length;
          // Values shorter than two characters are kept, so a lone ' stays as it is.
          if (length > 1) {
            char firstChar = value[0];
            char lastChar = value[length - 1];
            if ((firstChar == '\'') || (firstChar == '\"')) {
              // Only matching quote pairs are removed. For example, 'x' becomes x, but 'x" and "x'
              // are left unchanged.
              if (firstChar == lastChar) {
                context[key] = value.Substring(1, length - 2);
              }
            }
          }
        }
      }
    }
    #endregion
  }

  /// <summary>
  /// The lower-case property names are the JSON member names the client script reads.
  /// </summary>
  public class FlexBoxResult {
    /// <summary>
    /// Total rows in candidate list.
    /// </summary>
    public int total { get; set; }
    /// <summary>
    /// Candidate values.
    /// </summary>
    public FlexBoxValue[] results { get; set; }
  }

  public class FlexBoxValue {
    /// <summary>
    /// Value
    /// </summary>
    public string id { get; set; }
    /// <summary>
    /// Text
    /// </summary>
    public string name { get; set; }
  }
}

// Stand-in for Trirand's jqGrid server control. It renders a plain HTML table: a header of the visible
// columns, a body that a small script fills by asking the page for the rows (the grid's "request data"
// callback), and, when the toolbar allows, edit inputs with save/delete buttons per row and an add row.
// The script posts a row's values back to the page with the field names as keys plus "oper" and "id",
// as jqGrid does; the grid then raises RowEditing, RowAdding or RowDeleting with those values and
// answers the request itself (an error status carries a message set by ShowEditValidationMessage).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Trirand.Web.UI.WebControls
{
    /// <summary>
    /// Renders a plain HTML table with inline edit inputs and buttons in each row. jqGrid instead
    /// draws its grid in the browser and edits rows in dialogs, so here the edit, add and delete
    /// dialog settings supply only button captions and the delete confirmation.
    /// </summary>
    public class JQGridRowEditEventArgs : CancelEventArgs
    {
        public JQGridRowEditEventArgs(string rowKey, NameValueCollection rowData)
        {
            RowKey = rowKey;
            RowData = rowData;
        }

        public string RowKey { get; }
        public NameValueCollection RowData { get; }
    }

    public class JQGridRowAddEventArgs : CancelEventArgs
    {
        public JQGridRowAddEventArgs(NameValueCollection rowData) { RowData = rowData; }

        public NameValueCollection RowData { get; }
    }

    public class JQGridRowDeleteEventArgs : CancelEventArgs
    {
        public JQGridRowDeleteEventArgs(string rowKey) { RowKey = rowKey; }

        public string RowKey { get; }
    }

    public class JQGrid : WebControl
    {
        public delegate void JQGridRowEditEventHandler(object sender, JQGridRowEditEventArgs e);
        public delegate void JQGridRowAddEventHandler(object sender, JQGridRowAddEventArgs e);
        public delegate void JQGridRowDeleteEventHandler(object sender, JQGridRowDeleteEventArgs e);

        /// <summary>Query-string key naming the grid a callback is for.</summary>
        private const string GridIdParameter = "jqGridID";
        /// <summary>Row id jqGrid posts for a new row.</summary>
        private const string NewRowKey = "_empty";

        private const string Script =
            "function jqGridStandIn(id,url){var t=document.getElementById(id+'_table');if(!t)return;" +
            "function lists(){t.querySelectorAll('select[data-editor]').forEach(function(s){var e=document.getElementById(s.getAttribute('data-editor'));" +
            "if(e&&!s.options.length){s.innerHTML=e.innerHTML;s.value=s.getAttribute('data-value');}});}" +
            "function load(){fetch(url,{credentials:'same-origin'}).then(function(r){return r.text();}).then(function(h){t.tBodies[0].innerHTML=h;lists();});}" +
            "t.onclick=function(ev){var b=ev.target.closest('button[data-oper]');if(!b)return;ev.preventDefault();var op=b.getAttribute('data-oper');" +
            "if(op==='refresh'){load();return;}if(b.hasAttribute('data-confirm')&&!confirm(b.getAttribute('data-confirm')))return;var row=b.closest('tr'),f=new URLSearchParams();f.append('oper',op);f.append('id',row.getAttribute('data-key'));" +
            "row.querySelectorAll('[data-field]').forEach(function(i){var n=i.getAttribute('data-field'),v=i.type==='checkbox'?(i.checked?'on':'off'):i.value;" +
            "if(n.toLowerCase()!=='id')f.append(n,v);else if(op==='add')f.set('id',v);});" +
            "fetch(url,{method:'POST',body:f,credentials:'same-origin'}).then(function(r){return r.text().then(function(m){if(!r.ok){alert(m);return;}" +
            "if(op==='add')row.querySelectorAll('[data-field]').forEach(function(i){if(i.type==='checkbox')i.checked=false;else i.value='';});load();});});};lists();load();}";

        private string validationMessage;

        public JQGrid() : base(HtmlTextWriterTag.Div) { }

        public event JQGridRowEditEventHandler RowEditing;
        public event JQGridRowAddEventHandler RowAdding;
        public event JQGridRowDeleteEventHandler RowDeleting;

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public JQGridColumnCollection Columns { get; } = new JQGridColumnCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ToolBarSettings ToolBarSettings { get; } = new ToolBarSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public PagerSettings PagerSettings { get; } = new PagerSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ClientSideEvents ClientSideEvents { get; } = new ClientSideEvents();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public EditDialogSettings EditDialogSettings { get; } = new EditDialogSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public AddDialogSettings AddDialogSettings { get; } = new AddDialogSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public DeleteDialogSettings DeleteDialogSettings { get; } = new DeleteDialogSettings();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GroupSettings GroupSettings { get; } = new GroupSettings();

        public object DataSource { get; set; }

        /// <summary>The request this grid is answering, read from the request the page is serving.</summary>
        public AjaxCallBackMode AjaxCallBackMode
        {
            get
            {
                HttpContext context = Context;
                if (context == null || context.Request.QueryString[GridIdParameter] != ClientID)
                    return AjaxCallBackMode.None;
                switch (context.Request.Form["oper"])
                {
                    case "edit": return AjaxCallBackMode.EditRow;
                    case "add": return AjaxCallBackMode.AddRow;
                    case "del": return AjaxCallBackMode.DeleteRow;
                    default: return AjaxCallBackMode.RequestData;
                }
            }
        }

        /// <summary>The message the edit request answers with instead of success.</summary>
        public void ShowEditValidationMessage(string message)
        {
            validationMessage = message ?? string.Empty;
        }

        /// <summary>While the grid asks for its rows, answers with the rows of DataSource.</summary>
        public override void DataBind()
        {
            if (AjaxCallBackMode != AjaxCallBackMode.RequestData)
            {
                base.DataBind();
                return;
            }
            OnDataBinding(EventArgs.Empty);
            // The rows of DataSource are all sent at once. PagerSettings.PageSize and any sort or
            // search are ignored here, unlike jqGrid, which asks the server for one page of rows
            // at a time.
            Respond(200, RenderRows());
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            AjaxCallBackMode mode = AjaxCallBackMode;
            if (mode == AjaxCallBackMode.None || mode == AjaxCallBackMode.RequestData)
                return;

            NameValueCollection rowData = new NameValueCollection(Context.Request.Form);
            string rowKey = rowData["id"];
            switch (mode)
            {
                case AjaxCallBackMode.EditRow:
                    RowEditing?.Invoke(this, new JQGridRowEditEventArgs(rowKey, rowData));
                    break;
                case AjaxCallBackMode.AddRow:
                    RowAdding?.Invoke(this, new JQGridRowAddEventArgs(rowData));
                    break;
                default:
                    RowDeleting?.Invoke(this, new JQGridRowDeleteEventArgs(rowKey));
                    break;
            }
            if (validationMessage != null)
                Respond(400, validationMessage);
            else
                Respond(200, string.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Asked for rows that the page never bound: answer with none rather than the page.
            if (AjaxCallBackMode == AjaxCallBackMode.RequestData)
                Respond(200, string.Empty);
            base.OnPreRender(e);
            string url = Context.Request.RawUrl;
            url += (url.Contains("?") ? "&" : "?") + GridIdParameter + "=" + HttpUtility.UrlEncode(ClientID);
            RegisterScript("jqGridStandIn", Script, false);
            RegisterScript(ClientID, "jqGridStandIn('" + HttpUtility.JavaScriptStringEncode(ClientID) + "','" + HttpUtility.JavaScriptStringEncode(url) + "');", true);
        }

        /// <summary>Registers script with the page's script manager (so partial updates get it), or with the page.</summary>
        private void RegisterScript(string key, string script, bool startup)
        {
            if (ScriptManager.GetCurrent(Page) == null)
            {
                if (startup)
                    Page.ClientScript.RegisterStartupScript(typeof(JQGrid), key, script, true);
                else
                    Page.ClientScript.RegisterClientScriptBlock(typeof(JQGrid), key, script, true);
            }
            else if (startup)
                ScriptManager.RegisterStartupScript(this, typeof(JQGrid), key, script, true);
            else
                ScriptManager.RegisterClientScriptBlock(this, typeof(JQGrid), key, script, true);
        }

        private void Respond(int status, string body)
        {
            HttpResponse response = Context.Response;
            response.Clear();
            response.StatusCode = status;
            response.ContentType = "text/html";
            response.Write(body);
            response.End();
        }

        private bool CanEdit => ToolBarSettings.ShowEditButton || ToolBarSettings.ShowDeleteButton;

        private IEnumerable<JQGridColumn> VisibleColumns => Columns.Where(c => c.Visible);

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            base.AddAttributesToRender(writer);
            if (!Height.IsEmpty)
                writer.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_table");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "jqgrid");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Thead);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (JQGridColumn column in VisibleColumns)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Th);
                writer.WriteEncodedText(column.HeaderText ?? column.DataField ?? string.Empty);
                writer.RenderEndTag();
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Th);
            if (ToolBarSettings.ShowRefreshButton)
                RenderButton(writer, "refresh", "Refresh");
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tbody);
            writer.RenderEndTag();
            if (ToolBarSettings.ShowAddButton)
            {
                writer.RenderBeginTag(HtmlTextWriterTag.Tfoot);
                RenderRow(writer, NewRowKey, null, true);
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
        }

        /// <summary>The rows of DataSource, grouped by the group fields, as table rows.</summary>
        private string RenderRows()
        {
            List<object> items = new List<object>();
            object source = DataSource is IListSource listSource ? listSource.GetList() : DataSource;
            if (source is IEnumerable enumerable)
                foreach (object item in enumerable)
                    items.Add(item);

            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            HtmlTextWriter writer = new HtmlTextWriter(text);
            GroupField group = GroupSettings.GroupFields.FirstOrDefault();
            if (group == null)
            {
                foreach (object item in items)
                    RenderRow(writer, KeyOf(item), item, false);
            }
            else
            {
                foreach (IGrouping<string, object> rows in items.GroupBy(i => Format(ValueOf(i, group.DataField))))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, "jqgroup");
                    writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                    writer.AddAttribute(HtmlTextWriterAttribute.Colspan, (VisibleColumns.Count() + 1).ToString(CultureInfo.InvariantCulture));
                    writer.RenderBeginTag(HtmlTextWriterTag.Td);
                    writer.WriteEncodedText(rows.Key);
                    writer.RenderEndTag();
                    writer.RenderEndTag();
                    foreach (object item in rows)
                        RenderRow(writer, KeyOf(item), item, false);
                }
            }
            writer.Flush();
            return text.ToString();
        }

        private string KeyOf(object item)
        {
            JQGridColumn key = Columns.FirstOrDefault(c => c.PrimaryKey) ?? Columns.FirstOrDefault();
            return key == null ? string.Empty : Format(ValueOf(item, key.DataField));
        }

        private static object ValueOf(object item, string field)
        {
            if (item == null || string.IsNullOrEmpty(field))
                return null;
            PropertyDescriptor property = TypeDescriptor.GetProperties(item).Find(field, true);
            return property?.GetValue(item);
        }

        private static string Format(object value) => value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);

        /// <summary>
        /// One row: visible columns as cells (edit inputs for editable ones when the toolbar allows editing),
        /// then a cell with the editable hidden columns, the key and the row's buttons.
        /// </summary>
        private void RenderRow(HtmlTextWriter writer, string key, object item, bool isNew)
        {
            bool inputs = isNew || ToolBarSettings.ShowEditButton;
            writer.AddAttribute("data-key", key);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            foreach (JQGridColumn column in VisibleColumns)
            {
                string value = Format(ValueOf(item, column.DataField));
                writer.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, column.TextAlign.ToString().ToLowerInvariant());
                if (!string.IsNullOrEmpty(column.CssClass))
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, column.CssClass);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                if (inputs && column.Editable)
                    RenderInput(writer, column, value);
                else
                    writer.WriteEncodedText(value);
                writer.RenderEndTag();
            }
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            foreach (JQGridColumn column in Columns.Where(c => !c.Visible && c.Editable))
            {
                string value = Format(ValueOf(item, column.DataField));
                if (inputs && !string.IsNullOrWhiteSpace(column.HeaderText))
                {
                    writer.RenderBeginTag(HtmlTextWriterTag.Label);
                    writer.WriteEncodedText(column.HeaderText + " ");
                    RenderInput(writer, column, value);
                    writer.RenderEndTag();
                }
                else
                    RenderHidden(writer, column.DataField, value);
            }
            JQGridColumn keyColumn = Columns.FirstOrDefault(c => c.PrimaryKey);
            // A key field named "id" is the row id jqGrid posts anyway.
            if (!isNew && keyColumn != null && !(inputs && keyColumn.Editable) && !string.Equals(keyColumn.DataField, "id", StringComparison.OrdinalIgnoreCase))
                RenderHidden(writer, keyColumn.DataField, key);
            if (isNew)
                RenderButton(writer, "add", AddDialogSettings.Caption ?? "Add");
            else
            {
                if (ToolBarSettings.ShowEditButton)
                    RenderButton(writer, "edit", EditDialogSettings.Caption ?? "Save");
                if (ToolBarSettings.ShowDeleteButton)
                    RenderButton(writer, "del", DeleteDialogSettings.Caption ?? "Delete",
                        DeleteDialogSettings.DeleteMessage?.Replace("<br />", "\n").Replace("<br/>", "\n"));
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>The list control on the page that a DropDown column takes its choices from.</summary>
        private Control EditorOf(JQGridColumn column)
        {
            if (string.IsNullOrEmpty(column.EditorControlID))
                return null;
            return NamingContainer?.FindControl(column.EditorControlID) ?? Page?.FindControl(column.EditorControlID);
        }

        private static void RenderButton(HtmlTextWriter writer, string oper, string text, string confirm = null)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
            if (!string.IsNullOrEmpty(confirm))
                writer.AddAttribute("data-confirm", confirm);
            writer.AddAttribute("data-oper", oper);
            writer.RenderBeginTag(HtmlTextWriterTag.Button);
            writer.WriteEncodedText(text);
            writer.RenderEndTag();
        }

        private static void RenderHidden(HtmlTextWriter writer, string field, string value)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute("data-field", field ?? string.Empty);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, value);
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        private void RenderInput(HtmlTextWriter writer, JQGridColumn column, string value)
        {
            Dictionary<string, string> attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (JQGridEditFieldAttribute attribute in column.EditFieldAttributes)
                attributes[attribute.Name] = attribute.Value;
            foreach (JQGridEditClientSideValidator validator in column.EditClientSideValidators)
                validator.AddAttributes(attributes);
            attributes["data-field"] = column.DataField ?? string.Empty;
            bool textArea = column.EditType == EditType.TextArea;
            bool list = column.EditType == EditType.DropDown && EditorOf(column) != null;
            switch (column.EditType)
            {
                case EditType.CheckBox:
                    attributes["type"] = "checkbox";
                    if (value == "on" || bool.TryParse(value, out bool isChecked) && isChecked)
                        attributes["checked"] = "checked";
                    break;
                case EditType.Password:
                    attributes["type"] = "password";
                    attributes["value"] = value;
                    break;
                case EditType.TextArea:
                    break;
                case EditType.DropDown when EditorOf(column) != null:
                    attributes["data-editor"] = EditorOf(column).ClientID;
                    attributes["data-value"] = value;
                    break;
                default:
                    if (!attributes.ContainsKey("type"))
                        attributes["type"] = "text";
                    attributes["value"] = value;
                    break;
            }
            foreach (KeyValuePair<string, string> attribute in attributes)
                writer.AddAttribute(attribute.Key, attribute.Value);
            writer.RenderBeginTag(textArea ? HtmlTextWriterTag.Textarea : list ? HtmlTextWriterTag.Select : HtmlTextWriterTag.Input);
            if (textArea)
                writer.WriteEncodedText(value);
            writer.RenderEndTag();
        }
    }
}

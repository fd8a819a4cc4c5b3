// Stand-in for the jqGrid settings objects (columns, toolbar, pager, dialogs, grouping, client events) that
// the workflow pages set in markup and code. They only hold values; JQGrid reads the few that change
// what it renders (column layout and edit inputs, the toolbar's add/edit/delete buttons).
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Trirand.Web.UI.WebControls
{
    /// <summary>Which request the grid is answering: a plain page request, its data, or a row edit.</summary>
    public enum AjaxCallBackMode { None, RequestData, EditRow, AddRow, DeleteRow }

    /// <summary>The input a column is edited with.</summary>
    public enum EditType { TextBox, CheckBox, DropDown, Password, TextArea, Custom }

    public enum TextAlign { Left, Center, Right }

    /// <summary>An HTML attribute put on a column's edit input.</summary>
    public class JQGridEditFieldAttribute
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class JQGridEditFieldAttributeCollection : List<JQGridEditFieldAttribute>
    {
    }

    /// <summary>A check of an edited value; rendered as an attribute of the edit input.</summary>
    public abstract class JQGridEditClientSideValidator
    {
        internal abstract void AddAttributes(Dictionary<string, string> attributes);
    }

    /// <summary>The value must not be empty.</summary>
    public class RequiredValidator : JQGridEditClientSideValidator
    {
        internal override void AddAttributes(Dictionary<string, string> attributes) => attributes["required"] = "required";
    }

    /// <summary>The value must be an email address.</summary>
    public class EmailValidator : JQGridEditClientSideValidator
    {
        internal override void AddAttributes(Dictionary<string, string> attributes) => attributes["type"] = "email";
    }

    public class JQGridEditClientSideValidatorCollection : List<JQGridEditClientSideValidator>
    {
    }

    [ParseChildren(true)]
    public class JQGridColumn
    {
        public string DataField { get; set; }
        public string HeaderText { get; set; }
        public bool PrimaryKey { get; set; }
        public Type DataType { get; set; }
        public bool Visible { get; set; } = true;
        public bool Editable { get; set; }
        public bool Sortable { get; set; } = true;
        public bool Searchable { get; set; } = true;
        public bool Resizable { get; set; } = true;
        public int Width { get; set; }
        /// <summary>Class of the column's cells.</summary>
        public string CssClass { get; set; }
        /// <summary>ID of a list control on the page whose items are the choices of a DropDown column.</summary>
        public string EditorControlID { get; set; }
        public TextAlign TextAlign { get; set; }
        public EditType EditType { get; set; }
        public string EditDialogLabel { get; set; }
        /// <summary>Client function names that build and read a custom editor (jqGrid client API; not called by the stand-in).</summary>
        public string EditTypeCustomCreateElement { get; set; }
        public string EditTypeCustomGetValue { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public JQGridEditFieldAttributeCollection EditFieldAttributes { get; } = new JQGridEditFieldAttributeCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public JQGridEditClientSideValidatorCollection EditClientSideValidators { get; } = new JQGridEditClientSideValidatorCollection();
    }

    public class JQGridColumnCollection : List<JQGridColumn>
    {
        /// <summary>The column bound to this field, or null.</summary>
        public JQGridColumn FromDataField(string dataField) => Find(c => string.Equals(c.DataField, dataField, StringComparison.OrdinalIgnoreCase));
    }

    public class ToolBarSettings
    {
        public bool ShowAddButton { get; set; }
        public bool ShowEditButton { get; set; }
        public bool ShowDeleteButton { get; set; }
        public bool ShowRefreshButton { get; set; } = true;
    }

    public class PagerSettings
    {
        public int PageSize { get; set; } = 10;
        public bool ScrollBarPaging { get; set; }
    }

    /// <summary>Names of client functions run on grid events (jqGrid client API; kept, not called by the stand-in).</summary>
    public class ClientSideEvents
    {
        public string AfterAddDialogShown { get; set; }
        public string AfterEditDialogShown { get; set; }
        public string LoadComplete { get; set; }
        public string GridInitialized { get; set; }
        public string AfterAddDialogRowInserted { get; set; }
        public string AfterEditDialogRowInserted { get; set; }
        public string AfterDeleteDialogRowDeleted { get; set; }
        public string RowDoubleClick { get; set; }
    }

    public class EditDialogSettings
    {
        public int Width { get; set; }
        public string Caption { get; set; }
        public bool CloseAfterEditing { get; set; } = true;
        public bool ReloadAfterSubmit { get; set; } = true;
        public bool Resizable { get; set; } = true;
    }

    public class AddDialogSettings
    {
        public int Width { get; set; }
        public string Caption { get; set; }
        public bool CloseAfterAdding { get; set; } = true;
        public bool ClearAfterAdding { get; set; }
        public bool ReloadAfterSubmit { get; set; } = true;
        public bool Resizable { get; set; } = true;
    }

    public class DeleteDialogSettings
    {
        public int Width { get; set; }
        public string Caption { get; set; }
        /// <summary>The question asked before a row is deleted (HTML line breaks allowed).</summary>
        public string DeleteMessage { get; set; }
        public string SubmitText { get; set; }
        public string CancelText { get; set; }
        public bool ReloadAfterSubmit { get; set; } = true;
        public bool Resizable { get; set; } = true;
    }

    /// <summary>A field the rows are grouped by.</summary>
    public class GroupField
    {
        public string DataField { get; set; }
    }

    public class GroupFieldCollection : List<GroupField>
    {
    }

    [ParseChildren(true)]
    public class GroupSettings
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GroupFieldCollection GroupFields { get; } = new GroupFieldCollection();
    }
}

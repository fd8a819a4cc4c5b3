/*
 * Renders two kinds of bar cell. EditBarCellRenderer adds an indent and a text editor cell
 * carrying a value, title, key-press script and style. It then appends the item's button cell
 * through DefaultCellRenderer.Init without a second indent. PageSelectCellRenderer fills a combo
 * box with one entry per page, preselects the current page and hands the item's handler script to
 * the combo box.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	using System;
	using System.Collections;

	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Syncfusion.Web.UI;
	using Syncfusion.Web.UI.Internal.Web;

	public class EditBarCellRenderer : DefaultCellRenderer
	{
		/// <summary>
		/// Passing callInit false stops the base from building the button cell before the editor
		/// exists. The enabled argument lands in the base's createIndent slot, which has no effect
		/// because callInit is false.
		/// </summary>
		public EditBarCellRenderer(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control, string val, bool enabled)
			: base(bbitem, row, control, enabled, false)
		{
			Init(bbitem, row, control, val, enabled);
		}

        protected void Init(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control, string val, bool enabled)
        {
            RenderUtils.AddIndentCellToRow(row, bbitem.HorizontalIndent);
            TableCell c = RenderUtils.AddCellToRow(row);
            WebControl edit = RenderUtils.AddEditControlToCell(c);
			edit.TabIndex = control.TabIndex;
            edit.Width = bbitem.GetEditorWidth();
            // The server ID and the client ID share the suffix made of the item's editor ID and
            // the bar button ID, so the registered ID matches the editor.
            edit.ID = control.ID + bbitem.GetEditorId() + CreateBarButtonID();
            string editClientID = control.ClientID + bbitem.GetEditorId() + CreateBarButtonID();
            control.Scripter.AddElementID(editClientID);

            // A null or empty value leaves the editor's value attribute unset.
            if (val != null && val != String.Empty)
                control.Scripter.AddElementAttribute(editClientID, "value", val.ToString());

            // The editor is disabled only through this flag, while the key-press script below
            // depends on the control's Enabled state instead.
            if (!enabled)
                edit.Enabled = false;

            control.Scripter.AddElementAttribute(editClientID, "title", bbitem.GetEditorTitle());

            if (control.Enabled)
            {
                string jsEvent = "return " + bbitem.GetEditKeyPressHandlerName() + "(event, \""
                    + control.ClientID + "\", \"" + CreateBarButtonID() + "\")";
                control.Scripter.AddElementEvent(editClientID, "onkeypress", jsEvent, true);
            }

            edit.MergeStyle(bbitem.GetEditorStyle());

            cellRef = c;

            // If use autoformat option is true.
            if (control.UseAutoFormat == true)
            {
                GridAutoFormatSettingBase s = control.OwnAutoFormatImpl.GetCurrentAutoFormat();
                if (this.bbitem.CssClass != null)
                    edit.CssClass = this.bbitem.CssClass;
                else
                    edit.CssClass = s.ButtonBarEditCssClass;
            }
            // The height adjustment below happens only when the button height is in pixels and no
            // height is already set on the editor.
            Unit bbItemHeight = bbitem.GetBtnHeight();

            if (bbItemHeight.Type == UnitType.Pixel && edit.Height == Unit.Empty)
            {
                edit.Style.Add(HtmlTextWriterStyle.PaddingTop, "1px");
                edit.Style.Add(HtmlTextWriterStyle.PaddingBottom, "1px");
                // The editor ends up 5px shorter than the button, with 1px of padding above and
                // below. For example, a button height of 22 gives an editor height of 17.
                edit.Height = Unit.Pixel((int)bbItemHeight.Value - 5);

            }
			// The button cell is added after the editor cell with no extra indent, so the row
			// reads indent, editor, button. Base Init then overwrites cellRef with the button
			// cell.
			base.Init(bbitem,row,control,false);
        }
    }

    /// <summary>
    /// The page select cell renders the list of pages allowed to be selected.
    /// </summary>
    public class PageSelectCellRenderer : BarCellRenderer
    {
        public PageSelectCellRenderer(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control)
            : base(bbitem, row, control)
        {
            RenderUtils.AddIndentCellToRow(row, bbitem.HorizontalIndent);
            TableCell c = RenderUtils.AddCellToRow(row);
            ArrayList values = new ArrayList();
            ArrayList items = new ArrayList();

            // Fill the page list combobox.
            int currentPage = control.CurrentPage;
            int pages = control.Pages;

            // Values are 1-based page numbers and labels pair the localized page text with the
            // number. For example, 3 pages give values 1, 2 and 3. Zero pages leave both lists
            // empty.
            for (int page = 0; page < pages; page++)
            {
                values.Add(page + 1);
                items.Add(control.TableDescriptor.Localization.Page + " " + (page + 1).ToString());
            }
            

            string cssClassName = string.Empty;
            // Without auto-format the class name stays empty. With auto-format, the item's
            // CssClass wins over ButtonBarEditCssClass.
            if (control.UseAutoFormat == true)
            {
                if (this.bbitem.CssClass != null)
                    cssClassName = this.bbitem.CssClass;
                else
                {
                    GridAutoFormatSettingBase s = control.OwnAutoFormatImpl.GetCurrentAutoFormat();
                    cssClassName = s.ButtonBarEditCssClass;
                }
            }
                
            // The selected index is CurrentPage minus 1 to match the 0-based list. The handler
            // receives the event, the combo box itself, the control's client ID and the bar button
            // ID.
            RenderUtils.AddComboBoxToCell(c, control.Enabled, values, items, control.CurrentPage - 1, bbitem.GetBtnHandlerName() + "(event, this, \"" 
                + control.ClientID + "\", \"" + CreateBarButtonID() + "\")", bbitem.GetBtnStyle(), cssClassName, control.TabIndex );
            c.Attributes.Add("title", bbitem.GetBtnTooltip());

            cellRef = c;
        }
    }

}

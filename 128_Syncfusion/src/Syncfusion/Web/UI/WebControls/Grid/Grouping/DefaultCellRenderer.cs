/*
 * Builds the table cell for one button-bar item and adds it to the given ButtonBarRow, recording
 * that cell in cellRef. Without a button template, it creates a cell that holds an image button.
 * It derives element IDs from the control ID, the item type and either the item text (page index
 * buttons) or the item's position in its bar, and registers them with the control's Scripter. It
 * then sizes and styles the button according to auto-format and design-time mode and wires click
 * and hover script handlers. With a template, it instantiates the template into a templated cell
 * instead.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    using System;
    using System.Drawing;

    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Syncfusion.Web.UI.CSSManager;
    using Syncfusion.Collections.Web;
    using Syncfusion.Web.JavaScript;
    using Syncfusion.Web.UI.HTML;
    using Syncfusion.Web.UI.Internal.Web;
    using Syncfusion.Web.UI.UIService;
    using Syncfusion.Scripting.Serialization;
    using Syncfusion.Scripting.Parser;
    using Syncfusion.Web.UI.PersistBuilder.WinStyles;
    using Syncfusion.Web.UI.PersistBuilder.Cells;


    public class DefaultCellRenderer : BarCellRenderer 
    {        
		/// <summary>
		/// Passing callInit false skips setup so that a derived renderer can build its own cells
		/// first and call Init itself afterwards, as EditBarCellRenderer does.
		/// </summary>
		public DefaultCellRenderer(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control, bool createIndent, bool callInit) : base(bbitem, row, control)
		{
			if(callInit)
			{
				Init(bbitem, row, control, createIndent);
			}
		}

        protected void Init(ButtonBarItem bbitem, ButtonBarRow row, GridGroupingControl control, bool createIndent)
        {
            // When requested, an indent cell built from the item's HorizontalIndent goes into the
            // row ahead of the button cell.
            if (createIndent)
            {
                RenderUtils.AddIndentCellToRow(row, bbitem.HorizontalIndent);
            }

            TableCell c;
            ITemplate t = bbitem.GetBtnTemplate();
            Unit width = bbitem.GetBtnWidth();
            Unit height = bbitem.GetBtnHeight();

            if (t == null)
            {
                // Page index buttons use their text as the ID suffix, and every other item uses
                // its index in the bar's item list. ToString("G") gives the enum member name, so a
                // control with ID grid1 and a page button with text 3 yields
                // grid1_td_PageIndexes_3.
                c = new TableCell();
                c.ID = ((bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes) ?
                    control.ID + "_td_" + bbitem.ButtonBarItemType.ToString("G") + "_" + bbitem.Text :
                    control.ID + "_td_" + bbitem.ButtonBarItemType.ToString("G") + "_" + row.Bar.BarItems.IndexOf(bbitem).ToString());

                // The same suffix is applied to ClientID to get the client-side ID. That ID is
                // registered with the Scripter, so the later attribute and event calls can target
                // the cell.
                string tdClientID = (bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes) ?
                    control.ClientID + "_td_" + bbitem.ButtonBarItemType.ToString("G") + "_" + bbitem.Text :
                    control.ClientID + "_td_" + bbitem.ButtonBarItemType.ToString("G") + "_" + row.Bar.BarItems.IndexOf(bbitem).ToString();

                control.Scripter.AddElementID(tdClientID);
                ImgButtonElement img = new ImgButtonElement();
                // The button ID drops the _td part, so the cell and the button get distinct IDs
                // that share the same suffix.
                img.ID = ((bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes) ?
                    control.ID + "_" + bbitem.ButtonBarItemType.ToString("G") + "_" + bbitem.Text :
                    control.ID + "_" + bbitem.ButtonBarItemType.ToString("G") + "_" + row.Bar.BarItems.IndexOf(bbitem).ToString());

                string clientID = (bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes) ?
                    control.ClientID + "_" + bbitem.ButtonBarItemType.ToString("G") + "_" + bbitem.Text :
                    control.ClientID + "_" + bbitem.ButtonBarItemType.ToString("G") + "_" + row.Bar.BarItems.IndexOf(bbitem).ToString();

                control.Scripter.AddElementID(clientID);
                // In auto-format mode, a CssClass set on the item wins over the current
                // auto-format's ButtonBarCssClass.
                if (control.UseAutoFormat == true)
                {
                    GridAutoFormatSettingBase s = control.OwnAutoFormatImpl.GetCurrentAutoFormat();
                    if (this.bbitem.CssClass != null)
                        img.CssClass = this.bbitem.CssClass;
                    else
                        img.CssClass = s.ButtonBarCssClass;

                    // Only pixel heights are adjusted here. With any other unit, the height and
                    // width pass through unchanged.
                    if (height.Type == UnitType.Pixel)
                    {
                        // A page index button 28px wide or narrower is widened for longer labels:
                        // 3 characters give 33px and 4 or more give 42px. Labels of 1 or 2
                        // characters keep the original width.
                        if (bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes && width.Value <= 28)
                        {
                            // added for 3 and 4 char size pagerindex button 
                            if (bbitem.Text.Length == 3)
                            {
                                width = Unit.Pixel(33);
                            }
                            else if (bbitem.Text.Length > 3)
                            {
                                width = Unit.Pixel(42);
                            }
                        }

                        // Both branches shrink each dimension by one pixel, truncating any
                        // fraction. For example, 22 by 28 becomes 21 by 27. At run time the
                        // int-to-Unit conversion yields pixels, and the padding is also set to
                        // zero.
                        if (Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                        {
                            img.Height = Unit.Pixel(((int)height.Value) - 1);
                            img.Width = Unit.Pixel(((int)width.Value) - 1);
                        }
                        else
                        {
                            img.Height = (Unit)((int)height.Value - 1);
                            img.Width = (Unit)((int)width.Value - 1);
    						img.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                        }
                        
                    }
                    else
                    {
                        img.Height = height;
                        img.Width = width;
						img.Style.Add(HtmlTextWriterStyle.Padding, "0px");
                    }
                }
                else
                {

                    // Without auto-format, the same widening rule applies with widths chosen by
                    // the request's browser name: 31 or 29px for 3 characters and 39 or 37px for
                    // longer text. No one-pixel reduction happens in this branch.
                    if (bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes && width.Value <= 28)
                    {
                        // added for 3 and 4 char size pagerindex button 
                        if (bbitem.Text.Length == 3)
                        {
                            width = control.Page.Request.Browser.Browser == "Firefox" ? Unit.Pixel(31) : Unit.Pixel(29);
                        }
                        else if (bbitem.Text.Length > 3)
                        {
                            width = control.Page.Request.Browser.Browser == "Firefox" ? Unit.Pixel(39) : Unit.Pixel(37);
                        }
                    }

                    // Outside auto-format the sizes are used as given. The CSS class is set only
                    // at run time, from the item's CssClass or else from the control's bar button
                    // style name.
                    if (Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                    {
                        img.Height = height;
                        img.Width = width;
                    }
                    else
                    {
                        img.Height = height;
                        img.Width = width;

                        if (this.bbitem.CssClass != null)
                            img.CssClass = this.bbitem.CssClass;
                        else
                            img.CssClass = control.GetBarButtonStyleName();
                    }
                }
				// Every button from this renderer takes the control's own tab index value.
				img.TabIndex = control.TabIndex;

                img.Attributes.Add("type", "button");



                // At run time the button shows the item's image URL. In the other case, a table
                // holding an HtmlButton with the item text is built into the cell. That button
                // also gets an image unless the item is a page index button.
                if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                {
                    img.ImgSrc = bbitem.GetBtnImgUrl();
                }
                else
                {
                    HtmlTable tab = new HtmlTableEx();
                    HtmlTableRow tabrow = new HtmlTableRow();
                    HtmlTableCell cell = new HtmlTableCell();
                    tab.Rows.Add(tabrow);
                    control.Scripter.AddElementID(tab.ClientID);

                    tabrow.Cells.Add(cell);
                    control.Scripter.AddElementID(cell.ClientID);

                    HtmlButton hb = new HtmlButton();
                    hb.InnerText = bbitem.Text;
                    // The inner button is 4px smaller than the item size in each direction, so 28
                    // by 22 gives 24 by 18.
                    Unit width1 = (Unit)((int)width.Value - 4);
                    Unit height1 = (Unit)((int)height.Value - 4);
                    hb.Style.Add("width", width1.ToString());
                    hb.Style.Add("height", height1.ToString());
                    if (bbitem.ButtonBarItemType != ButtonBarItemType.PageIndexes)
                    {
                        System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
                        image.ImageUrl = bbitem.GetBtnImgUrl();
                        hb.Controls.Add(image);
                    }
                    // add the htmlbutton to cell.
                    cell.Controls.Add(hb);
                    control.Scripter.AddElementID(hb.ClientID);
                    if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                    {
                        control.Scripter.AddStyleAttribute(cell.ClientID, HtmlTextWriterStyle.Position.ToString(), "relative");

                        // add styles for the table created with the htmlbutton.
                        control.Scripter.AddStyleAttribute(tab.ClientID, HtmlTextWriterStyle.Height.ToString(), height.ToString());
                        control.Scripter.AddStyleAttribute(tab.ClientID, HtmlTextWriterStyle.Width.ToString(), width.ToString());
                        // add styles for htmlbutton.
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.Height.ToString(), height.ToString());
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.Width.ToString(), width.ToString());
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.Position.ToString(), "absolute");

                        // added for image placing to center. 
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.Top.ToString(), "0px");
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.Left.ToString(), "0px");
                        control.Scripter.AddStyleAttribute(hb.ClientID, HtmlTextWriterStyle.ZIndex.ToString(), "1px");
                    }
                    else
                    {
                        // Here the table is centered and sized through direct style settings
                        // rather than through Scripter registrations.
                        HtmlGenericControlEx.SetAlign(cell, Syncfusion.Web.UI.TextAlign.Center);

                        HtmlGenericControlEx.SetStyle(tab, CSSStyle.Height, height.ToString());
                        HtmlGenericControlEx.SetStyle(tab, CSSStyle.Width, width.ToString());
                    }
                    if (control.UseAutoFormat == true)
                    {
                        GridAutoFormatSettingBase s = control.OwnAutoFormatImpl.GetCurrentAutoFormat();
                        hb.Attributes.Add("class", s.ButtonBarCssClass);
                    }
                    c.Controls.Add(tab);
                }


                // Text, back colour, tooltip and the item's button style are applied on both
                // paths. MergeStyle copies only the style values that are not already set on the
                // button, so the explicit sizes above are kept.
                img.Text = bbitem.Text;
                img.BackColor = bbitem.GetBtnBackColor();
                img.Title = bbitem.GetBtnTooltip();
                TableItemStyle style = bbitem.GetBtnStyle();
                if (style != null)
                    img.MergeStyle(style);

                if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                {
                    c.Controls.Add(img);
                }

                string jsEvent;

                // Script events are attached only when the control is enabled. The click handler
                // goes on the cell rather than the button. It receives the event, the control's
                // client ID, the page text (for page index buttons only) and the bar button ID.
                if (control.Enabled)
                {
                    jsEvent = ((bbitem.ButtonBarItemType == ButtonBarItemType.PageIndexes) ?
                        bbitem.GetBtnHandlerName() + "(event,\"" + control.ClientID + "\" , \"" + bbitem.Text + "\" , \"" + CreateBarButtonID() + "\")"
                        : bbitem.GetBtnHandlerName() + "(event,\"" + control.ClientID + "\" , \"" + CreateBarButtonID() + "\")");

                    control.Scripter.AddElementEvent(tdClientID, "onclick", jsEvent, false);



                    // set apperance of the element
                    control.Scripter.AddElementAttribute(clientID, "btnName", control.ClientID + "~" + bbitem.ButtonBarItemType.ToString("G"));


                    // Hover handlers are attached to the button element only when HotTrackButtons
                    // is on.
                    if (control.HotTrackButtons == true)
                    {
                        control.Scripter.AddElementEvent(clientID, "onmouseover", "OnBBMouseOver( event )", false);
                        control.Scripter.AddElementEvent(clientID, "onmouseout", "OnBBMouseOut( event )", false);
                    }

                    // Directly disable the button when it is the first page if its prev button
                    // or the last page if its next button.
                    if ((bbitem.ButtonBarItemType == ButtonBarItemType.MovePrevPage
                        && control.CurrentPage == 1)
                        || (bbitem.ButtonBarItemType == ButtonBarItemType.MoveNextPage
                        && control.CurrentPageIsLast()))
                    {
                        // The disabled attribute is set on both the button and its cell for Prev
                        // on page 1 and for Next when CurrentPageIsLast reports the last page.
                        control.Scripter.AddElementAttribute(clientID, "disabled", "disabled");
                        control.Scripter.AddElementAttribute(tdClientID, "disabled", "disabled");
                    }
                }
            }
            else
            {
                // A template replaces the whole image-button setup. The templated cell receives
                // the item's type, image, text and sizes, and the template is instantiated into
                // it, with no IDs or events registered here.
                c = new GridButtonBarItemCellTemplated(control, this.row, bbitem.ButtonBarItemType,
                    bbitem.GetBtnImgUrl(), bbitem.Text, width, height, t, "");
                t.InstantiateIn(c);
            }

            // The final size is set on the cell on both paths, using the width as possibly widened
            // above.
            c.Height = height;
            c.Width = width;

            row.Cells.Add(c);

            // cellRef is assigned last, so it refers to the cell that was just added to the row.
            cellRef = c;
        }
    }
}

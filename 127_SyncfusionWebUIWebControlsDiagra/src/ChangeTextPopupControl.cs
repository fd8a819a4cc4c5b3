/*
 * Builds a fixed-size popup for editing a diagram node's text. The popup is a four-row HTML table:
 * the second row holds a text area, and the third holds Cancel and Ok buttons. The constructor
 * sets the popup's IDs, size and style, then calls CreateMainTable, CreateTextEdit and
 * CreateButtons in that order. The order matters because the last two add their controls into rows
 * that the first one creates. Cancel hides the popup through the popup's own client object, and Ok
 * calls ChangeTextNodeText on the diagram's client object.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using Syncfusion.Web.UI.HTML;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.CSSManager;
using Syncfusion.Base;
using Syncfusion.Drawing;
using Syncfusion.Diagram.UI;
using System.Web.UI.Design;
using System.Windows.Forms.Design;
namespace Syncfusion.Web.UI.WebControls.Diagram
{
	internal class ChangeTextPopupControl : PopupControlContainer
	{
		private HtmlTable tbMainTable;
		private HtmlInputButton btnCancel;
		private HtmlInputButton btnOk;
		private HtmlTextArea txtInput;
		/// <summary>
		/// Client-side object name of the owning diagram, used only to build the Ok button's
		/// onclick script.
		/// </summary>
		private string m_sDiagramClientObjectId;
		#region Constructor
		public ChangeTextPopupControl(string sDiagramId, string sDiagramClientId, string sDiagramClientObjectId, string sBackgroundUrl)
		{
			// Only an exact empty string falls back to "_sf" plus the diagram's client ID, the
			// same prefix used below for this popup's own ClientObjectId; a null argument is
			// stored as given.
			if (sDiagramClientObjectId != string.Empty)
			{
				this.m_sDiagramClientObjectId = sDiagramClientObjectId;				
			}
			else
			{
				this.m_sDiagramClientObjectId = "_sf" + sDiagramClientId;
			}
			// Child element IDs such as _TopCell, _TextCell and _TextInput are built from this ID,
			// so it must be set before the Create methods run.
			this.ID = sDiagramId + "_ChangeTextPopup" ;
			this.ClientObjectId = "_sf" + sDiagramClientId + "_ChangeTextPopup" ; 
			this.Width = 250;
			this.Height = 200;

			HtmlGenericControlEx.SetStyle(this, CSSStyle.BackgroundImage,sBackgroundUrl);
			HtmlGenericControlEx.SetStyle(this,CSSStyle.VerticalAlign,"Middle");
			HtmlGenericControlEx.SetStyle(this,CSSStyle.TextAlign,"Center");
			HtmlGenericControlEx.SetStyle(this,CSSStyle.BorderStyle,"None");

			CreateMainTable();
			CreateTextEdit();
			CreateButtons();
			this.Controls.Add(this.tbMainTable);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Creates four rows with one cell each: a 20px top spacer, the 125px text row, the buttons
		/// row and a 10px bottom spacer. Row order matters because CreateTextEdit and CreateButtons
		/// reach their cells by index 1 and 2.
		/// </summary>
		private void CreateMainTable()
		{
			this.tbMainTable = new HtmlTable();
			
            HtmlGenericControlEx.SetStyle(this.tbMainTable, CSSStyle.Width, this.Width.ToString());
			HtmlGenericControlEx.SetStyle(this.tbMainTable, CSSStyle.Height, this.Height.ToString());
			
			this.tbMainTable.CellPadding =5;
			this.tbMainTable.CellSpacing = 0;
			
			//Create Row 1
			HtmlTableRow trTopRow = new HtmlTableRow();
			HtmlTableCell tdTopCell= new HtmlTableCell();
			tdTopCell.ID = this.ID + "_TopCell";
			HtmlGenericControlEx.SetStyle(tdTopCell, CSSStyle.Height, "20px");
			trTopRow.Controls.Add(tdTopCell);
			//Create Row 2
			HtmlTableRow trTextRow = new HtmlTableRow();
			HtmlTableCell tdTextCell= new HtmlTableCell();
			tdTextCell.ID = this.ID + "_TextCell";
			HtmlGenericControlEx.SetStyle(tdTextCell, CSSStyle.Height, "125px");
			HtmlGenericControlEx.SetStyle(tdTextCell, CSSStyle.VerticalAlign, "Top");
			HtmlGenericControlEx.SetStyle(tdTextCell, CSSStyle.TextAlign, "Center");
			
			trTextRow.Controls.Add(tdTextCell);

			//Create Row 3
			HtmlTableRow trButtonsRow = new HtmlTableRow();
			HtmlTableCell tdButtonsCell= new HtmlTableCell();
			tdButtonsCell.ID = this.ID + "_ButtonsCell";
			HtmlGenericControlEx.SetStyle(tdButtonsCell, CSSStyle.Height, "1px");
			HtmlGenericControlEx.SetStyle(tdButtonsCell, CSSStyle.TextAlign, "right");

			trButtonsRow.Controls.Add(tdButtonsCell);

			//Create Row 4
			HtmlTableRow trBottomRow = new HtmlTableRow();
			HtmlTableCell tdBottomCell= new HtmlTableCell();
			tdBottomCell.ID = this.ID + "_BottomCell";
			HtmlGenericControlEx.SetStyle(tdBottomCell, CSSStyle.Height, "10px");
			trBottomRow.Controls.Add(tdBottomCell);

			tbMainTable.Controls.Add(trTopRow);
			tbMainTable.Controls.Add(trTextRow);
			tbMainTable.Controls.Add(trButtonsRow);
			tbMainTable.Controls.Add(trBottomRow);
		}
		private void CreateTextEdit()
		{
            // The text area is 15 narrower than the popup; with the constructor's Width of 250 it
            // becomes 235px.
            double dblend = 15;
            double t_width = this.Width.Value - dblend;            
			txtInput = new HtmlTextArea();
			txtInput.ID = this.ID + "_TextInput";

            HtmlGenericControlEx.SetStyle(txtInput, CSSStyle.Width, t_width.ToString()+"px");
            HtmlGenericControlEx.SetStyle(txtInput, CSSStyle.Height, "125px");

			this.tbMainTable.Rows[1].Cells[0].Controls.Add(txtInput);
		}
		private void CreateButtons()
		{
			btnCancel = new HtmlInputButton();
			btnCancel.Value = "Cancel";
			HtmlGenericControlEx.SetStyle(btnCancel, CSSStyle.Width, "90px");
			// Cancel only hides this popup on the client, while Ok calls ChangeTextNodeText on the
			// diagram's client object rather than on the popup.
			HtmlGenericControlEx.SetOnClick(btnCancel, this.ClientObjectId + ".HidePopup()");

			btnOk = new HtmlInputButton();
			btnOk.Value = "Ok";
			HtmlGenericControlEx.SetStyle(btnOk, CSSStyle.Width, "90px");
			
			HtmlGenericControlEx.SetOnClick(btnOk, this.m_sDiagramClientObjectId + ".ChangeTextNodeText()");			

			HtmlBlockElement wblk = new HtmlBlockElement();
            // Both buttons go into the right-aligned buttons cell, Cancel first, so Ok renders to
            // its right.
            this.tbMainTable.Rows[2].Cells[0].Controls.Add(btnCancel);
            this.tbMainTable.Rows[2].Cells[0].Controls.Add(btnOk);

		}
		#endregion
	}
}

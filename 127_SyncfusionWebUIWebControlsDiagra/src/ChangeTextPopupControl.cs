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
	/// <summary>
	/// Popup with a text area plus Ok and Cancel buttons for editing a node's text on the client.
	/// </summary>
	internal class ChangeTextPopupControl : PopupControlContainer
	{
		private HtmlTable tbMainTable;
		private HtmlInputButton btnCancel;
		private HtmlInputButton btnOk;
		private HtmlTextArea txtInput;
		private string m_sDiagramClientObjectId;
		#region Constructor
		/// <summary>
		/// An empty sDiagramClientObjectId falls back to "_sf" plus the diagram's client id. The Ok
		/// button then targets that object.
		/// </summary>
		public ChangeTextPopupControl(string sDiagramId, string sDiagramClientId, string sDiagramClientObjectId, string sBackgroundUrl)
		{
			if (sDiagramClientObjectId != string.Empty)
			{
				this.m_sDiagramClientObjectId = sDiagramClientObjectId;				
			}
			else
			{
				this.m_sDiagramClientObjectId = "_sf" + sDiagramClientId;
			}
			this.ID = sDiagramId + "_ChangeTextPopup" ;
			// The Cancel button's onclick uses this id, so it must be set before CreateButtons
			// runs.
			this.ClientObjectId = "_sf" + sDiagramClientId + "_ChangeTextPopup" ; 
			// These sizes must be set before CreateMainTable and CreateTextEdit, because both read
			// Width and Height.
			this.Width = 250;
			this.Height = 200;

			HtmlGenericControlEx.SetStyle(this, CSSStyle.BackgroundImage,sBackgroundUrl);
			HtmlGenericControlEx.SetStyle(this,CSSStyle.VerticalAlign,"Middle");
			HtmlGenericControlEx.SetStyle(this,CSSStyle.TextAlign,"Center");
			HtmlGenericControlEx.SetStyle(this,CSSStyle.BorderStyle,"None");

			// The order matters: the text area and buttons go into rows 1 and 2 of the table built
			// here.
			CreateMainTable();
			CreateTextEdit();
			CreateButtons();
			this.Controls.Add(this.tbMainTable);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Builds four rows with one cell each: top spacer, text cell, buttons cell and bottom
		/// spacer. Other methods find cells by row index, so rows must not be reordered.
		/// </summary>
		private void CreateMainTable()
		{
			this.tbMainTable = new HtmlTable();
			
            HtmlGenericControlEx.SetStyle(this.tbMainTable, CSSStyle.Width, this.Width.ToString());
			HtmlGenericControlEx.SetStyle(this.tbMainTable, CSSStyle.Height, this.Height.ToString());
			
			this.tbMainTable.CellPadding =5;
			this.tbMainTable.CellSpacing = 0;
			
			//Create Row 1
			HtmlTableRow trRow1 = new HtmlTableRow();
			HtmlTableCell tdCell1= new HtmlTableCell();
			tdCell1.ID = this.ID + "_TopCell";
			HtmlGenericControlEx.SetStyle(tdCell1, CSSStyle.Height, "20px");
			trRow1.Controls.Add(tdCell1);
			//Create Row 2
			HtmlTableRow trRow2 = new HtmlTableRow();
			HtmlTableCell tdCell2= new HtmlTableCell();
			tdCell2.ID = this.ID + "_TextCell";
			HtmlGenericControlEx.SetStyle(tdCell2, CSSStyle.Height, "125px");
			HtmlGenericControlEx.SetStyle(tdCell2, CSSStyle.VerticalAlign, "Top");
			HtmlGenericControlEx.SetStyle(tdCell2, CSSStyle.TextAlign, "Center");
			
			trRow2.Controls.Add(tdCell2);

			//Create Row 3
			HtmlTableRow trRow3 = new HtmlTableRow();
			HtmlTableCell tdCell3= new HtmlTableCell();
			tdCell3.ID = this.ID + "_ButtonsCell";
			HtmlGenericControlEx.SetStyle(tdCell3, CSSStyle.Height, "1px");
			HtmlGenericControlEx.SetStyle(tdCell3, CSSStyle.TextAlign, "right");

			trRow3.Controls.Add(tdCell3);

			//Create Row 4
			HtmlTableRow trRow4 = new HtmlTableRow();
			HtmlTableCell tdCell4= new HtmlTableCell();
			tdCell4.ID = this.ID + "_BottomCell";
			HtmlGenericControlEx.SetStyle(tdCell4, CSSStyle.Height, "10px");
			trRow4.Controls.Add(tdCell4);

			tbMainTable.Controls.Add(trRow1);
			tbMainTable.Controls.Add(trRow2);
			tbMainTable.Controls.Add(trRow3);
			tbMainTable.Controls.Add(trRow4);
		}
		private void CreateTextEdit()
		{
            // The text area is 15 pixels narrower than the popup. With the width of 250, it is
            // 235px.
            double dblend = 15;
            double t_width = this.Width.Value - dblend;            
			txtInput = new HtmlTextArea();
			txtInput.ID = this.ID + "_TextInput";

            HtmlGenericControlEx.SetStyle(txtInput, CSSStyle.Width, t_width.ToString()+"px");
            HtmlGenericControlEx.SetStyle(txtInput, CSSStyle.Height, "125px");

			// Row index 1 is the "_TextCell" row created in CreateMainTable.
			this.tbMainTable.Rows[1].Cells[0].Controls.Add(txtInput);
		}
		private void CreateButtons()
		{
			btnCancel = new HtmlInputButton();
			btnCancel.Value = "Cancel";
			HtmlGenericControlEx.SetStyle(btnCancel, CSSStyle.Width, "90px");
			// Cancel only hides the popup on the client and sends nothing.
			HtmlGenericControlEx.SetOnClick(btnCancel, this.ClientObjectId + ".HidePopup()");

			btnOk = new HtmlInputButton();
			btnOk.Value = "Ok";
			HtmlGenericControlEx.SetStyle(btnOk, CSSStyle.Width, "90px");
			
			// Ok calls the diagram client object, not the popup, to apply the text.
			HtmlGenericControlEx.SetOnClick(btnOk, this.m_sDiagramClientObjectId + ".ChangeTextNodeText()");			

			HtmlBlockElement wblk = new HtmlBlockElement();
            // Row index 2 is the "_ButtonsCell" row. Cancel is added before Ok, so it renders
            // first.
            this.tbMainTable.Rows[2].Cells[0].Controls.Add(btnCancel);
            this.tbMainTable.Rows[2].Cells[0].Controls.Add(btnOk);

		}
		#endregion
	}
}

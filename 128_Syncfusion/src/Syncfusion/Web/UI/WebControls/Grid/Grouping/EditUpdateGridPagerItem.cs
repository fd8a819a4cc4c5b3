/*
 * Pager item that renders Edit, Update, Cancel and Delete link buttons and passes their commands
 * to the owning pager. Each text, image URL and enable flag is kept in the inherited view-state
 * bag, and every setter raises OnItemChanged. PopulateGridPagers picks which buttons to add from
 * the paging container's IsEditing flag. A click reaches HandleEvent, which first hands the
 * command to the pager's editing logic and then raises the pager-item click with the current
 * paging figures.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public class EditUpdateGridPagerItem : GridPagerItem
	{
		public EditUpdateGridPagerItem()
		{
		}

		/// <summary>
		/// False when nothing is stored. When true, the item renders Edit outside edit mode, or
		/// Update and Cancel while editing.
		/// </summary>
		public bool EnableEdit
		{
			get
			{
				object o = ViewState["EnableEdit"];
				if (o == null)
					return false;
				else
					return (bool) o;
			}
			set
			{
				ViewState["EnableEdit"] = value;
				OnItemChanged();
			}
		}

		public bool EnableDelete
		{
			get
			{
				object o = ViewState["EnableDelete"];
				if (o == null)
					return false;
				else
					return (bool) o;
			}
			set
			{
				ViewState["EnableDelete"] = value;
				OnItemChanged();
			}
		}

		/// <summary>
		/// Empty by default, and used as the link caption only while EditImageUrl is empty.
		/// </summary>
		public string EditLinkText
		{
			get { 
				object o = ViewState["EditLinkText"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["EditLinkText"] = value;
				OnItemChanged();
			}
		}

		/// <summary>
		/// A non-empty value replaces EditLinkText with a borderless image inside the link.
		/// </summary>
		public string EditImageUrl
		{
			get { 
				object o = ViewState["EditImageUrl"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["EditImageUrl"] = value;
				OnItemChanged();
			}
		}

		public string DeleteLinkText
		{
			get { 
				object o = ViewState["DeleteLinkText"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["DeleteLinkText"] = value;
				OnItemChanged();
			}
		}

		public string DeleteImageUrl
		{
			get { 
				object o = ViewState["DeleteImageUrl"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["DeleteImageUrl"] = value;
				OnItemChanged();
			}
		}

		public string CancelLinkText
		{
			get { 
				object o = ViewState["CancelLinkText"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["CancelLinkText"] = value;
				OnItemChanged();
			}
		}

		public string CancelImageUrl
		{
			get { 
				object o = ViewState["CancelImageUrl"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["CancelImageUrl"] = value;
				OnItemChanged();
			}
		}

		public string UpdateLinkText
		{
			get { 
				object o = ViewState["UpdateLinkText"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["UpdateLinkText"] = value;
				OnItemChanged();
			}
		}

		public string UpdateImageUrl
		{
			get { 
				object o = ViewState["UpdateImageUrl"];
				if (o == null)
					return String.Empty;
				else
					return o.ToString();
			}
			set
			{
				ViewState["UpdateImageUrl"] = value;
				OnItemChanged();
			}
		}

		/// <summary>
		/// The paging figures are captured into the event args before SetEditingParameters applies
		/// the command, and the click event is raised only after that call.
		/// </summary>
		public override void HandleEvent(CommandEventArgs args)
		{
			GridPagerClickEventArgs eventArgs = new GridPagerClickEventArgs(Pager.StartRowIndex, Pager.MaximumRows,
				Pager.TotalRowCount, args.CommandName);

			this.Pager.SetEditingParameters(args.CommandName);
			this.Pager.OnGridPagerItemClick(eventArgs);
		}

		/// <summary>
		/// Example: with both flags set and IsEditing false, the container gets Edit, a space,
		/// Delete, a space; with IsEditing true it gets Update, a space, Cancel, a space. Any
		/// exception ends the adding and is swallowed, so the buttons added so far stay.
		/// </summary>
		public override void PopulateGridPagers(GridPagerItemContainer container, int startRowIndex, int maximumRows, int totalRowCount, int fieldIndex)
		{
			try
			{
				IPagingContainer pager = Pager.GetPagingContainer();

				if(this.EnableEdit)
				{
					if(!pager.IsEditing)
					{
						container.Controls.Add(CreateLinkButton(EditLinkText, EditImageUrl, Pager.Localization.PagerEdit));
						container.Controls.Add(new LiteralControl("&nbsp;"));
					}					
					else						
					{
						container.Controls.Add(CreateLinkButton(UpdateLinkText, UpdateImageUrl,  Pager.Localization.PagerUpdate));
						container.Controls.Add(new LiteralControl("&nbsp;"));

						container.Controls.Add(CreateLinkButton(CancelLinkText, CancelImageUrl,  Pager.Localization.PagerCancel));
						container.Controls.Add(new LiteralControl("&nbsp;"));
					}
				}

				// Delete is offered only outside edit mode, and it does not depend on EnableEdit.
				if(this.EnableDelete && !pager.IsEditing)
				{
					container.Controls.Add(CreateLinkButton(DeleteLinkText, DeleteImageUrl, Pager.Localization.PagerDelete));
					container.Controls.Add(new LiteralControl("&nbsp;"));
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// CloneFiled uses this factory. InitializeOn is not overridden here, so a clone receives
		/// only Visible from the base copy.
		/// </summary>
		protected override GridPagerItem CreatePagerItem()
		{
			return new EditUpdateGridPagerItem();
		}

		/// <summary>
		/// The command name comes from the pager's localization strings, so HandleEvent sees that
		/// localized text as CommandName.
		/// </summary>
		private Control CreateLinkButton(string linkText, string linkImageUrl, string linkCommand)
		{
			LinkButton lbEdit = new LinkButton();

			// The URL getters return string.Empty when unset, so an unset URL yields a text link.
			if(linkImageUrl == string.Empty)
			{
				lbEdit.Text= linkText;						
			}
			else
			{
				HtmlImage imgEdit = new HtmlImage();
				imgEdit.Src = linkImageUrl;
				lbEdit.Controls.Add(imgEdit);
				imgEdit.Style.Add(HtmlTextWriterStyle.BorderStyle, "none");   
			}
			// When the pager is disabled, the class becomes "EditItemDisabled" and the client
			// click returns false, so the link is drawn but does not post back.
			lbEdit.CssClass = PagerConstants.EditItemSkin;
			if (!Pager.Enabled)
			{
				lbEdit.CssClass += "Disabled";
				lbEdit.OnClientClick = "return false";
			}
			lbEdit.CommandName = linkCommand;

			return lbEdit;
		}
	}
}

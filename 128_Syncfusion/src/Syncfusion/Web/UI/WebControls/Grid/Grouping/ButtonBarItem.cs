/*
 * Holds the settings of one button in the grid's button bar and resolves the values actually used
 * to draw it. Every property except CssClass and ButtonTemplate lives in ViewState, and a setter
 * deletes the key whenever it is given the default value. The internal Get methods pick the
 * effective value in a fixed order. The item's own setting comes first, then the owning ButtonBar
 * reached through Owner.Owner, then the GridGroupingControl reached through
 * Owner.Owner.Owner.Owner. Switches on ButtonBarItemType supply the per-type images, tooltips,
 * client handler names and editor ids. SaveViewState and LoadViewState carry the template across
 * postbacks as the name of its build method.
 */
using System;
using System.Data;
using System.Web.UI;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;

using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Represents a bar item in the button bar control.
	/// </summary>
	public class ButtonBarItem: BarItem
	{
	    #region Fields

	    /// <summary>
	    /// Kept in a plain field, not in ViewState, so it is not part of the state this class
	    /// saves.
	    /// </summary>
	    string cssclass;
		/// <summary>
		/// Persisted only through the custom SaveViewState/LoadViewState pair, and only when it is
		/// a CompiledTemplateBuilder.
		/// </summary>
		ITemplate buttonTemplate;

	    #endregion

		
		/// <summary>
		/// Returns a string that represents the current <see cref="ButtonBarItem"/> instance.
		/// </summary>
		/// <returns></returns>
		public override string ToString() 
		{
			// An item that was never given a type has no ViewState key, so it prints as "Custom".
			return this.ButtonBarItemType.ToString(); 
		}


# region C#-Only Members

        /// <summary>
        /// Gets or sets the cascaded style sheet class of the ButtonBar.
        /// </summary>
        [Description("Specifies the CssClass of the ButtonBar.")]
        [Bindable(true)]
        public string CssClass
        {
            get
            {
                return cssclass;
            }
            set
            {
                cssclass = value;
            }
        }
#endregion



		/// <summary>
		/// Gets or sets the ButtonBarItem type.
		/// </summary>
		[DefaultValue(ButtonBarItemType.Custom),Description("Gets or sets the ButtonBarItem type."),Bindable(true)]
		public ButtonBarItemType ButtonBarItemType
		{
			get
			{
				// A missing key means Custom, because the setter never stores that value.
				object v = this.ViewState["BarBtnType"];
				return (v == null) ? ButtonBarItemType.Custom : (ButtonBarItemType)v;
			}
			set
			{
				// Removing the key for Custom keeps ViewState small and still makes the getter
				// return Custom.
				if (value != ButtonBarItemType.Custom)
					this.ViewState["BarBtnType"] = value;
				else 
					this.ViewState.Remove("BarBtnType");
			}
		}
    
		/// <summary>
		/// Gets or sets a value indicating the height of the <c>BarItem</c>.
		/// </summary>
		[Description("Specifies the height of the bar item."),Bindable(true),DefaultValue(typeof(Unit),"")]
		public Unit Height
		{
			get
			{
				object v = this.ViewState["Height"];
				return (v == null) ? Unit.Empty : (Unit)v;
			}
			set
			{
				// Clearing to Unit.Empty deletes the key, so GetBtnHeight falls back to the bar's
				// ButtonHeight.
				if (!value.IsEmpty) 
					this.ViewState["Height"] = value;
				else 
					this.ViewState.Remove("Height");
			}
		}
        
        	/// <summary>
		/// Gets or sets a value indicating the width of the <c>BarItem</c>.
		/// </summary>
		[Description("Specifies the width of the bar item."),Bindable(true),DefaultValue(typeof(Unit),"")]
		public Unit Width
		{
			get
			{
				object v = this.ViewState["Width"];
				return (v == null) ? Unit.Empty : (Unit)v;
			}
			set
			{
				// An empty width deletes the key, so GetBtnWidth and GetEditorWidth fall back to
				// the bar's ButtonWidth.
				if (!value.IsEmpty)
					this.ViewState["Width"] = value;
				else
					this.ViewState.Remove("Width");
			}
		}
        
		/// <summary>
		/// Gets or sets a value indicating the editors width of the compound
		/// <c>BarItem</c>.
		/// </summary>
		[Description("Specifies the width of the textbox element if any rendered if the type of this item happened to be a compund type."),Bindable(true),DefaultValue(typeof(Unit),"")]
		public Unit EditorWidth
		{
			get
			{
				object v = this.ViewState["EditorWidth"];
				return (v == null) ? Unit.Empty : (Unit)v;
			}
			set
			{
				// When this is empty, GetEditorWidth derives the width as twice the effective
				// button width.
				if (!value.IsEmpty) 
					this.ViewState["EditorWidth"] = value;
				else 
					this.ViewState.Remove("EditorWidth");
			}
		}

		/// <summary>
		/// Gets or sets an intent between itself and a bar item to it's left.
		/// </summary>
		[Description("Specifies the indent between itself and a bar item to it's left."),Bindable(true),DefaultValue(typeof(Unit),"")]
		public Unit HorizontalIndent
		{
			get
			{
				object v = this.ViewState["Indent"];
				return (v == null) ? Unit.Empty : (Unit)v;
			}
			set
			{
				// Stored under the key "Indent", not under the property name.
				if (!value.IsEmpty) 
					this.ViewState["Indent"] = value;
				else 
					this.ViewState.Remove("Indent");
			}
		}

		/// <summary>
		/// Gets or sets a value that specifies the path to the image displayed by the <c>BarItem</c>.
		/// </summary>
		[Editor(typeof(Design.ImageUrlEditor), typeof(System.Drawing.Design.UITypeEditor)), Bindable(true),DefaultValue(""), Description("Specifies the path to the image displayed by the BarItem.")]
		public string ImageUrl
		{
			get
			{
				object v = this.ViewState["ImageUrl"];
				return (v == null) ? string.Empty : (string)v;
			}
			set
			{
				// Setting an empty string clears the key, so GetBtnImgUrl falls back to the image
				// for the item's type.
				if (value != string.Empty) 
					this.ViewState["ImageUrl"] = value;
				else 
					this.ViewState.Remove("ImageUrl");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the text that is to be displayed within the 
		/// bar item.
		/// </summary>
		[Bindable(true),DefaultValue(""), Description("Specifies the text that is to be displayed within the bar item.")]
		public string Text
		{
			get
			{
				object v = this.ViewState["Text"];
				return (v == null) ? string.Empty : (string)v;
			}
			set
			{
				// Whether this is empty also decides the default image: a Custom item with no text
				// gets the grid's Dummy image.
				if (value != string.Empty) 
					this.ViewState["Text"] = value;
				else 
					this.ViewState.Remove("Text");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the tooltip that is to be displayed
		/// when the mouse pointer rests over the bar item.
		/// </summary>
		[Description("Gets or sets the tooltip text displayed when the mouse pointer rests over the BarItem."),Bindable(true),DefaultValue("")]
		public string Tooltip
		{
			get
			{
				object v = this.ViewState["Tooltip"];
				return (v == null) ? string.Empty : (string)v;
			}
			set
			{
				// When empty, GetBtnTooltip uses the grid's tooltip for the item's type instead.
				if (value != string.Empty) 
					this.ViewState["Tooltip"] = value;
				else 
					this.ViewState.Remove("Tooltip");

			}
		}

		/// <summary>
		/// Gets or sets a value indicating the tooltip that is to be displayed
		/// when the mouse pointer rests over the compound element of the
		/// <c>BarItem</c>.
		/// </summary>
		[Bindable(true),Description("Specifies the tooltip text displayed when the mouse pointer rests over the editor element of the compound BarItem."),DefaultValue("")]
		public string EditorTooltip
		{
			get
			{
				object v = this.ViewState["EditorTooltip"];
				return (v == null) ? string.Empty : (string)v;
			}
			set
			{
				// When empty, GetEditorTitle uses the grid's editor tooltip for ChangePageSize or
				// GoToPage.
				if (value != string.Empty) 
					this.ViewState["EditorTooltip"] = value;
				else 
					this.ViewState.Remove("EditorTooltip");

			}
		}
      
        /// <summary>
        /// Gets or sets the button template which can be used to render the bar item.
        /// </summary>
        [Browsable(false),PersistenceMode(PersistenceMode.InnerProperty),DefaultValue(null),Description("Specifies the template used for rendering the BarItem."),TemplateContainerAttribute(typeof(GridButtonBarItemCellTemplated))]
        public virtual ITemplate ButtonTemplate
        {
            get
            {
                // Returns only this item's own template; GetBtnTemplate does the fallback to the
                // bar and the grid.
                return buttonTemplate;
            }
            set
            {
                buttonTemplate = value;
            }
        }

		/// <summary>
		/// Creates a new instance of <c>ButtonBarItem</c> class with default parameters.
		/// </summary>
		public ButtonBarItem()
			: base()
		{
		}
      
		/// <summary>
		/// Creates a new instance of <c>ButtonBarItem</c> class with a ButtonBarItemType specified.
		/// </summary>
		public ButtonBarItem(ButtonBarItemType type)
			: base()
		{
			// Goes through the property setter, so passing Custom leaves no ViewState entry.
			this.ButtonBarItemType = type;
		}
      
		/// <summary>
		/// Copies the ButtonBarItem from specified source to this bar item.
		/// </summary>
		public override void Copy(BarItem source) 
		{

			// The item-specific values are copied only when the source is a ButtonBarItem. Because
			// the property setters are used, a default value in the source removes the matching
			// key here rather than leaving an old value.
			ButtonBarItem source2 = source as ButtonBarItem;
			if (source2 != null) {
				this.ButtonBarItemType = source2.ButtonBarItemType;
				this.ImageUrl = source2.ImageUrl;
				this.HorizontalIndent = source2.HorizontalIndent;
				this.Text = source2.Text;
				this.Tooltip = source2.Tooltip;
				this.EditorTooltip = source2.EditorTooltip;
				this.Height = source2.Height;
				this.Width = source2.Width;
				this.EditorWidth = source2.EditorWidth;
                // Assigns the same template reference, so both items share one template object.
                this.buttonTemplate = source2.ButtonTemplate;
			}
			// Runs for every source, including a BarItem that is not a ButtonBarItem.
			base.Copy(source);
		}
      
        #region INTERNALS

        /// <summary>
        /// Picks the template in this order: the item's own, the ButtonBar's, then the grid's, and
        /// returns null when none is set. Owner.Owner must be a ButtonBar, because the as-cast
        /// result is dereferenced directly.
        /// </summary>
        internal ITemplate GetBtnTemplate()
        {
            if (this.buttonTemplate != null)
            {
                return this.buttonTemplate;
            }
            else if ((Owner.Owner as ButtonBar).ButtonTemplate != null)
            {
                return (Owner.Owner as ButtonBar).ButtonTemplate;
            }
            else if (Owner.Owner.Owner.Owner.ButtonTemplate != null)
            {
                return Owner.Owner.Owner.Owner.ButtonTemplate;
            }
            return null;
        }
		/// <summary>
		/// The item's own height wins; otherwise the bar-wide ButtonHeight applies.
		/// </summary>
		internal Unit GetBtnHeight() 
	    {
		    if (!this.Height.IsEmpty)
			    return this.Height;

		    return (Owner.Owner as ButtonBar).ButtonHeight;
	    }
		/// <summary>
		/// The item's own width wins; otherwise the bar-wide ButtonWidth applies.
		/// </summary>
		internal Unit GetBtnWidth() 
		{
			if (!this.Width.IsEmpty)
				return this.Width;

			return (Owner.Owner as ButtonBar).ButtonWidth;
		} 
	
	
		/// <summary>
		/// An explicit EditorWidth wins. Otherwise the effective button width is doubled and keeps
		/// its unit type. For example, 20px gives 40px and 10% gives 20%.
		/// </summary>
		internal Unit GetEditorWidth() 
		{
			if (!this.EditorWidth.IsEmpty)
				return this.EditorWidth;

			Unit width = GetBtnWidth();

			return new Unit((width.Value * 2), width.Type);
		}

		/// <summary>
		/// Maps a type to an image from the grid's Images set. The two page-move types switch to a
		/// disabled image at the ends of the paging range. Types without a case, such as Custom,
		/// PageIndexes and SelectPage, reach the default.
		/// </summary>
		private string GetImgUrlByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.MoveFirst	: return base.Owner.Owner.Owner.Owner.Images.GetBtnFirst();
				case ButtonBarItemType.MovePrevPage : {
					GridGroupingControl grid = base.Owner.Owner.Owner.Owner;
					// On page 1 there is no previous page, so the disabled image is returned.
					if (grid.CurrentPage != 1)
						return grid.Images.GetBtnPrevPage();
					else
						return grid.Images.GetDisabledBtnPrevpage();
						  }
						  
				case ButtonBarItemType.MovePrev		: return Owner.Owner.Owner.Owner.Images.GetBtnPrev();
				case ButtonBarItemType.ChangePageSize: return Owner.Owner.Owner.Owner.Images.GetBtnChPS();  
				case ButtonBarItemType.MoveNext		: return Owner.Owner.Owner.Owner.Images.GetBtnNext();
				case ButtonBarItemType.MoveNextPage :
					 {
						  GridGroupingControl grid = Owner.Owner.Owner.Owner ;
						  // On the last page the disabled next-page image is returned.
						  if (!grid.CurrentPageIsLast())
							  return grid.Images.GetBtnNextPage();
						  else
							  return grid.Images.GetDisabledBtnNextpage();
					  }
				case ButtonBarItemType.MoveLast		: return Owner.Owner.Owner.Owner.Images.GetBtnLast();
				case ButtonBarItemType.GoToPage		: return Owner.Owner.Owner.Owner.Images.GetBtnGoToPage();
				case ButtonBarItemType.EditRow		: return Owner.Owner.Owner.Owner.Images.GetBtnEdit();
				case ButtonBarItemType.DeleteRow	: return Owner.Owner.Owner.Owner.Images.GetBtnDel();
				case ButtonBarItemType.Refresh		: return Owner.Owner.Owner.Owner.Images.GetBtnRefresh();
				case ButtonBarItemType.Save			: return Owner.Owner.Owner.Owner.Images.GetBtnSave();
				case ButtonBarItemType.Cancel		: return Owner.Owner.Owner.Owner.Images.GetBtnCancel();
				case ButtonBarItemType.Print		: return Owner.Owner.Owner.Owner.Images.GetBtnPrint();
				// With no text, the Dummy image keeps the button visible. With text, an empty URL
				// leaves a text-only button.
				default								: return	(Text == string.Empty) ? Owner.Owner.Owner.Owner.Images.Dummy : string.Empty;
			}
		} 

		/// <summary>
		/// A non-empty ImageUrl always overrides the type image.
		/// </summary>
		internal string GetBtnImgUrl() 
		{
			if (!(ImageUrl == null || ImageUrl == ""))
				return ImageUrl;

			return GetImgUrlByType(this.ButtonBarItemType);
		} 

		/// <summary>
		/// Tooltips come from the grid's ButtonTooltips. Unlike the image switch, this one also
		/// covers PageIndexes and SelectPage. Custom and any other unlisted type get an empty
		/// string.
		/// </summary>
		private string GetTooltipByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.MoveFirst	: return Owner.Owner.Owner.Owner.ButtonTooltips.FirstRow;
				case ButtonBarItemType.MovePrevPage : return Owner.Owner.Owner.Owner.ButtonTooltips.PreviousPage;
				case ButtonBarItemType.MovePrev		: return Owner.Owner.Owner.Owner.ButtonTooltips.PreviousRow;
				case ButtonBarItemType.ChangePageSize: return Owner.Owner.Owner.Owner.ButtonTooltips.ChangePageSize;
				case ButtonBarItemType.MoveNext		: return Owner.Owner.Owner.Owner.ButtonTooltips.NextRow;
				case ButtonBarItemType.MoveNextPage : return Owner.Owner.Owner.Owner.ButtonTooltips.NextPage;
				case ButtonBarItemType.MoveLast		: return Owner.Owner.Owner.Owner.ButtonTooltips.LastRow;
				case ButtonBarItemType.GoToPage		: return Owner.Owner.Owner.Owner.ButtonTooltips.GoToPage;
				case ButtonBarItemType.PageIndexes	: return Owner.Owner.Owner.Owner.ButtonTooltips.PageIndex;
				case ButtonBarItemType.EditRow		: return Owner.Owner.Owner.Owner.ButtonTooltips.EditRow;
				case ButtonBarItemType.DeleteRow	: return Owner.Owner.Owner.Owner.ButtonTooltips.DeleteRow;
				case ButtonBarItemType.Refresh		: return Owner.Owner.Owner.Owner.ButtonTooltips.Refresh;
				case ButtonBarItemType.Print		: return Owner.Owner.Owner.Owner.ButtonTooltips.Print;
				case ButtonBarItemType.Save			: return Owner.Owner.Owner.Owner.ButtonTooltips.SaveChanges;
				case ButtonBarItemType.Cancel		: return Owner.Owner.Owner.Owner.ButtonTooltips.CancelChanges;
				case ButtonBarItemType.SelectPage	: return Owner.Owner.Owner.Owner.ButtonTooltips.SelectPage;				
				default								: return string.Empty;
			}		
		} 

		/// <summary>
		/// An item-level Tooltip wins; otherwise the type's default tooltip is used.
		/// </summary>
		internal string GetBtnTooltip() 
		{
			return (this.Tooltip == string.Empty) ? GetTooltipByType(this.ButtonBarItemType) : this.Tooltip;
		} 

		/// <summary>
		/// There is no per-item back color; it always comes from the ButtonBar.
		/// </summary>
		internal System.Drawing.Color GetBtnBackColor() 
		{
			return (Owner.Owner as ButtonBar).ButtonBackColor;
		} 

		/// <summary>
		/// Returns the grid's client-side procedure name for the type. Save maps to ProcNameBBOk,
		/// and Custom has its own handler name. Any type without a case yields an empty string.
		/// </summary>
		private string GetHandlerNameByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.MoveFirst	: return GridGroupingControl.ProcNameBBFirst;
				case ButtonBarItemType.MovePrevPage	: return GridGroupingControl.ProcNameBBPrevPage;
				case ButtonBarItemType.MovePrev		: return GridGroupingControl.ProcNameBBPrev;
				case ButtonBarItemType.ChangePageSize: return GridGroupingControl.ProcNameBBChangePageSize;
				case ButtonBarItemType.MoveNext		: return GridGroupingControl.ProcNameBBNext;
				case ButtonBarItemType.MoveNextPage	: return GridGroupingControl.ProcNameBBNextPage;
				case ButtonBarItemType.MoveLast		: return GridGroupingControl.ProcNameBBLast;
				case ButtonBarItemType.GoToPage		: return GridGroupingControl.ProcNameBBGoToPage;
				case ButtonBarItemType.PageIndexes	: return GridGroupingControl.ProcNameBBPageIndex;
				case ButtonBarItemType.EditRow		: return GridGroupingControl.ProcNameBBEdit;
				case ButtonBarItemType.DeleteRow	: return GridGroupingControl.ProcNameBBDel;
				case ButtonBarItemType.Refresh		: return GridGroupingControl.ProcNameBBRefresh;
				case ButtonBarItemType.Print		: return GridGroupingControl.ProcNameBBPrint;
				case ButtonBarItemType.Save			: return GridGroupingControl.ProcNameBBOk;
				case ButtonBarItemType.Cancel		: return GridGroupingControl.ProcNameBBCancel;
				case ButtonBarItemType.SelectPage	: return GridGroupingControl.ProcNameBBSelectPage;
				case ButtonBarItemType.Custom		: return GridGroupingControl.ProcNameBBCustom;
				default								: return string.Empty;
			}		
		} 

		internal string GetBtnHandlerName() 
		{
			return GetHandlerNameByType(this.ButtonBarItemType);
		} 

		/// <summary>
		/// Only ChangePageSize and GoToPage carry an editor box, so only they have an id; every
		/// other type yields an empty string.
		/// </summary>
		private string GetEditorIdByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.ChangePageSize: return "PageSizeEdit";
				case ButtonBarItemType.GoToPage: return "GoToPageEdit";
				default: return string.Empty;
			}		
		} 

		internal string GetEditorId() 
		{
			return GetEditorIdByType(this.ButtonBarItemType);
		} 

		/// <summary>
		/// Key-press handler names exist only for the two editor types, matching GetEditorIdByType.
		/// </summary>
		private string GetEditKeyPressHandlerNameByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.ChangePageSize: return GridGroupingControl.ProcNameBBChangePageSizeEditKeyPress;
				case ButtonBarItemType.GoToPage: return GridGroupingControl.ProcNameBBGoToPageEditKeyPress;
				default: return string.Empty;
			}		
		} 

		internal string GetEditKeyPressHandlerName() 
		{
			return GetEditKeyPressHandlerNameByType(this.ButtonBarItemType);
		} 

		/// <summary>
		/// Editor tooltips come from the grid and exist only for the two editor types.
		/// </summary>
		private string GetEditorTitleByType(ButtonBarItemType type) 
		{
			switch (type) 
			{
				case ButtonBarItemType.ChangePageSize: return Owner.Owner.Owner.Owner.ButtonTooltips.ChangePageSizeEdit;
				case ButtonBarItemType.GoToPage: return Owner.Owner.Owner.Owner.ButtonTooltips.GoToPageEdit;
				default: return string.Empty;
			}		
		} 

		/// <summary>
		/// An item-level EditorTooltip wins over the grid's default editor title.
		/// </summary>
		internal string GetEditorTitle() 
		{
			return (this.EditorTooltip == string.Empty) ? GetEditorTitleByType(this.ButtonBarItemType) : this.EditorTooltip;
		} 

		/// <summary>
		/// The style is read from the bar as StyleInternal without casting to ButtonBar.
		/// </summary>
		internal TableItemStyle GetBtnStyle() 
		{
			return Owner.Owner.StyleInternal;
		} 

		/// <summary>
		/// Every editor in the bar shares the ButtonBar's EditorStyle.
		/// </summary>
		internal TableItemStyle GetEditorStyle() 
		{
			return (Owner.Owner as ButtonBar).EditorStyle;
		} 

        #region VIEWSTATE RELATED

        /// <summary>
        /// Restores the state of the ViewState.
        /// </summary>
        /// <param name="savedState"></param>
        protected override void LoadViewState(object savedState)
        {
            // Expects the two-slot array written by SaveViewState: base state first, then the
            // template's method name. A null slot means nothing was saved for that part.
            if (savedState != null)
            {
                object[] viewState = (object[])savedState;
                if (viewState[0] != null)
                    base.LoadViewState(viewState[0]);
                if (viewState[1] != null)
                {
                    // Rebuilds the template by binding a BuildTemplateMethod delegate, by name, to
                    // the grid's NamingContainer. That container must have a matching instance
                    // method, or CreateDelegate throws. The Owner chain must already be set when
                    // this runs.
                    BuildTemplateMethod method = (BuildTemplateMethod)Delegate.CreateDelegate(typeof(BuildTemplateMethod),
                        this.Owner.Owner.Owner.Owner.NamingContainer, (string)viewState[1]);
                    buttonTemplate = new CompiledTemplateBuilder(method);
                }

            }
        }

        /// <summary>
        /// Saves the state of the view.
        /// </summary>
        /// <returns></returns>
        protected override object SaveViewState()
        {
            // Base state is saved first, matching the slot order LoadViewState reads back.
            object baseObj = base.SaveViewState();
            object templateMethodName = null;
            // Only a CompiledTemplateBuilder can be saved. Reflection reads its non-public
            // _buildTemplateMethod delegate and takes the name of the method behind it. Any other
            // template kind leaves the name null, so it is not restored.
            if (buttonTemplate != null && buttonTemplate is CompiledTemplateBuilder)
            {
                MethodInfo info = (((buttonTemplate.GetType().GetField("_buildTemplateMethod", BindingFlags.NonPublic | BindingFlags.Instance)).GetValue(buttonTemplate) as BuildTemplateMethod)).Method;
                templateMethodName = info.GetType().GetProperty("Name",
                BindingFlags.Public | BindingFlags.Instance).GetValue(info, null);
            }
            // Returning null when there is nothing to save writes no state for this item.
            if (baseObj == null && templateMethodName == null)
                return null;
            return new object[] { baseObj, templateMethodName };
        }

        #endregion

		#endregion

	}
}

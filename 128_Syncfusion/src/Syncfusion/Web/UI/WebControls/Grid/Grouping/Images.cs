/*
 * Keeps the image URLs that the grid draws for its record indicator, new-row header and button-bar
 * buttons, and exposes a few fixed internal images. Each public image property reads a key in the
 * ViewState inherited from PropertiesCollection. When the key is absent, it returns the owner's
 * ImageFilesPath followed by a fixed file name. Setters store only values that differ from that
 * default and then call Changed(). The Get* methods, RtlIndicator and the internal properties hand
 * a bare file name to the owner's GetResolvedImageFilesPath. Paired private
 * ShouldSerializeX/ResetX methods follow the System.ComponentModel naming pattern that designers
 * and serializers discover by reflection.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using Syncfusion.Windows.Forms;
using Syncfusion.GridHelperClasses;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Collections;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using Syncfusion.Serialization;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Linq;


namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Defines the control and button images of the grid
	/// </summary>
	public class Images : PropertiesCollection
	{
		/// <summary>
		/// The owner is passed to the PropertiesCollection base, and every default path and
		/// resolved path in this class is computed from it later through the Owner property.
		/// </summary>
		internal Images(IImagePropertiesOwner Owner) : base(Owner)
		{
		}

		///<summary>
		/// Gets or sets the Indicator image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of currentrecord Indicator in grid control.")]
		public string Indicator
		{
			// The default is rebuilt on each read from the owner's current ImageFilesPath, so
			// changing that path moves every image that has no stored value.
			get
			{
				// The key normally matches the property name; BtnGoToPage is the one property that
				// uses a different key.
				object s = ViewState["Indicator"];
				// A null entry means "use the default". For example, if ImageFilesPath is
				// "images/", this returns "images/Indicator.gif".
				if (s == null)
					return Owner.ImageFilesPath + "Indicator.gif";
				else 
					return (string) s;
			}

			// Same pattern as every other setter here: the default is stored as null, and any
			// other string is stored as given.
			set
			{
				// The comparison is the ordinal, case-sensitive string ==. With ImageFilesPath
				// "images/", setting "images/Indicator.gif" stores null. Setting
				// "Images/Indicator.gif" or "skin/Indicator.gif" stores the string itself.
				ViewState["Indicator"] = (value == (Owner.ImageFilesPath + "Indicator.gif")) ? null : value; 
				// Called after every assignment, including one that only clears the entry back to
				// the default, so the owner is notified either way.
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnFirst button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of move first ButtonBarItem in grid control.")]
		public string BtnFirst
		{
			// The default is ImageFilesPath + "btnFirst.gif"; the lookup works the same way as
			// Indicator.
			get
			{
				object s = ViewState["BtnFirst"];
				if (s == null)
					return Owner.ImageFilesPath + "btnFirst.gif";
				else 
					return (string) s;
			}

			set
			{
				// Assigning the current default clears the entry. ShouldSerializeBtnFirst then
				// reports false, so the value is not persisted.
				ViewState["BtnFirst"] = (value == (Owner.ImageFilesPath + "btnFirst.gif")) ? null : value; 
				Changed();
			}

		}

		///<summary>
		/// Gets or sets the BtnPrevPage button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of previous page ButtonBarItem in grid control.")]
		public string BtnPrevPage
		{
			get
			{
				object s = ViewState["BtnPrevPage"];
				// With no stored value, the fallback uses the file name "btnPrevpage.gif", with a
				// lower-case p, not the property's spelling.
				if (s == null)
					return Owner.ImageFilesPath + "btnPrevpage.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnPrevPage"] = (value == (Owner.ImageFilesPath + "btnPrevpage.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnPrev button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of move previous ButtonBarItem in grid control.")]
		public string BtnPrev
		{
			get
			{
				object s = ViewState["BtnPrev"];
				if (s == null)
					return Owner.ImageFilesPath + "btnPrev.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnPrev"] = (value == (Owner.ImageFilesPath + "btnPrev.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnChPS button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of page size ButtonBarItem in grid control.")]
		public string BtnChPS
		{
			get
			{
				object s = ViewState["BtnChPS"];
				// The default file name "btnPgsize.gif" does not match the property or key name
				// BtnChPS, so search by file name when tracing this image.
				if (s == null)
					return Owner.ImageFilesPath + "btnPgsize.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnChPS"] = (value == (Owner.ImageFilesPath + "btnPgsize.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnNext button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of move next ButtonBarItem in grid control.")]
		public string BtnNext
		{
			get
			{
				object s = ViewState["BtnNext"];
				if (s == null)
					return Owner.ImageFilesPath + "btnNext.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnNext"] = (value == (Owner.ImageFilesPath + "btnNext.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnNextPage button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of move next page ButtonBarItem in grid control.")]
		public string BtnNextPage
		{
			get
			{
				object s = ViewState["BtnNextPage"];
				// The fallback file name is "btnNextpage.gif", lower-case p, while the ViewState
				// key is "BtnNextPage".
				if (s == null)
					return Owner.ImageFilesPath + "btnNextpage.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnNextPage"] = (value == (Owner.ImageFilesPath + "btnNextpage.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnLast button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of move last ButtonBarItem in grid control.")]
		public string BtnLast
		{
			get
			{
				object s = ViewState["BtnLast"];
				if (s == null)
					return Owner.ImageFilesPath + "btnLast.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnLast"] = (value == (Owner.ImageFilesPath + "btnLast.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the DisabledBtnPrev button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move previous ButtonBarItem in grid control.")]
		public string DisabledBtnPrev
		{
			get
			{
				// The disabled images have their own keys and defaults with a "disabled_" prefix.
				// They are independent of the enabled images, so setting BtnPrev does not change
				// DisabledBtnPrev.
				object s = ViewState["DisabledBtnPrev"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnPrev.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnPrev"] = (value == (Owner.ImageFilesPath + "disabled_btnPrev.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the DisabledBtnNext button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move next ButtonBarItem in grid control.")]
		public string DisabledBtnNext
		{
			get
			{
				object s = ViewState["DisabledBtnNext"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnNext.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnNext"] = (value == (Owner.ImageFilesPath + "disabled_btnNext.gif")) ? null : value; 
				Changed();
			}

		}

		///<summary>
		/// Gets or sets the DisabledBtnFirst button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move first ButtonBarItem in grid control.")]
		public string DisabledBtnFirst
		{
			get
			{
				object s = ViewState["DisabledBtnFirst"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnFirst.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnFirst"] = (value == (Owner.ImageFilesPath + "disabled_btnFirst.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the DisabledBtnLast button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move last ButtonBarItem in grid control.")]
		public string DisabledBtnLast
		{
			get
			{
				object s = ViewState["DisabledBtnLast"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnLast.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnLast"] = (value == (Owner.ImageFilesPath + "disabled_btnLast.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the DisabledBtnNextpage button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move next page ButtonBarItem in grid control.")]
		public string DisabledBtnNextpage
		{
			get
			{
				// The key and the default both use the lower-case spelling "DisabledBtnNextpage",
				// matching the property name.
				object s = ViewState["DisabledBtnNextpage"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnNextpage.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnNextpage"] = (value == (Owner.ImageFilesPath + "disabled_btnNextpage.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the DisabledBtnPrevpage button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of disabled move previous page ButtonBarItem in grid control.")]
		public string DisabledBtnPrevpage
		{
			get
			{
				object s = ViewState["DisabledBtnPrevpage"];
				if (s == null)
					return Owner.ImageFilesPath + "disabled_btnPrevpage.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["DisabledBtnPrevpage"] = (value == (Owner.ImageFilesPath + "disabled_btnPrevpage.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnPrint button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of print ButtonBarItem in grid control.")]
		public string BtnPrint
		{
			get
			{
				object s = ViewState["BtnPrint"];
				if (s == null)
					return Owner.ImageFilesPath + "btnPrint.gif";
				else 
					return (string) s;
			}

			set
			{
				// Same store-or-clear rule as the other setters, under the key "BtnPrint".
				ViewState["BtnPrint"] = (value == (Owner.ImageFilesPath + "btnPrint.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the NewRow image.
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of NewRow header in grid control")]
		public string NewRow
		{
			get
			{
				object s = ViewState["NewRow"];
				// The default file name is "Newrow.gif", with a lower-case r.
				if (s == null)
					return Owner.ImageFilesPath + "Newrow.gif";
				else 
					return (string) s;
			}

			set
			{
				// The new-row header image follows the same rule: the default value becomes null
				// in ViewState.
				ViewState["NewRow"] = (value == (Owner.ImageFilesPath + "Newrow.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnEdit button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of edit ButtonBarItem in grid control.")]
		public string BtnEdit
		{
			get
			{
				object s = ViewState["BtnEdit"];
				if (s == null)
					return Owner.ImageFilesPath + "btnEdit.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnEdit"] = (value == (Owner.ImageFilesPath + "btnEdit.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnDel button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of delete ButtonBarItem in grid control.")]
		public string BtnDel
		{
			get
			{
				// The delete button's default file is "btnDel.gif".
				object s = ViewState["BtnDel"];
				if (s == null)
					return Owner.ImageFilesPath + "btnDel.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnDel"] = (value == (Owner.ImageFilesPath + "btnDel.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnRefresh button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of refresh ButtonBarItem in grid control.")]
		public string BtnRefresh
		{
			get
			{
				object s = ViewState["BtnRefresh"];
				if (s == null)
					return Owner.ImageFilesPath + "btnRefresh.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnRefresh"] = (value == (Owner.ImageFilesPath + "btnRefresh.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnSave button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of save ButtonBarItem in grid control.")]
		public string BtnSave
		{
			get
			{
				object s = ViewState["BtnSave"];
				if (s == null)
					return Owner.ImageFilesPath + "btnSave.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnSave"] = (value == (Owner.ImageFilesPath + "btnSave.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnCancel button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of cancel ButtonBarItem in grid control.")]
		public string BtnCancel
		{
			get
			{
				object s = ViewState["BtnCancel"];
				if (s == null)
					return Owner.ImageFilesPath + "btnCancel.gif";
				else 
					return (string) s;
			}

			set
			{
				ViewState["BtnCancel"] = (value == (Owner.ImageFilesPath + "btnCancel.gif")) ? null : value ; 
				Changed();
			}
		}

		///<summary>
		/// Gets or sets the BtnGoToPage button image
		/// </summary>
		[NotifyParentProperty( true ), Bindable(true),Editor(typeof(ImageUrlEditor), typeof(UITypeEditor)),Description("Specifies image path of go to page ButtonBarItem in grid control.")]
		public string BtnGoToPage
		{
			get
			{
				// This property is stored under the key "BBGoToPg", not "BtnGoToPage";
				// ResetBtnGoToPage must remove the same key.
				object s = ViewState["BBGoToPg"];
				if (s == null)
					return Owner.ImageFilesPath + "btnGotopage.gif";
				else 
					return (string) s;
			}

			set
			{
				// The default compared here is ImageFilesPath + "btnGotopage.gif", the same string
				// the getter falls back to.
				ViewState["BBGoToPg"] = (value == (Owner.ImageFilesPath + "btnGotopage.gif")) ? null : value; 
				Changed();
			}
		}

		///<summary>
		/// Gets the RtlIndicator image
		/// </summary>
		public string RtlIndicator
		{
			// There is no ViewState entry and no setter, so this image cannot be customised
			// through this class.
			get
			{
				// Builds ImageFilesPath + "RtlIndicator.gif" only so that the helper can strip it
				// back to "RtlIndicator.gif" and resolve that name through the owner.
				return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(Owner.ImageFilesPath + "RtlIndicator.gif");
			}
		}


		/// <summary>
		/// Hides the base Owner with the typed interface that every default and resolution here
		/// depends on. The `as` cast yields null if the base owner is not an IImagePropertiesOwner.
		/// </summary>
		internal IImagePropertiesOwner Owner
		{
			// If this returned null, every image getter and resolver in the class would throw on
			// the member access.
			get { return base.Owner as IImagePropertiesOwner; }
		}

		/// <summary>
		/// Like the other internal images below, this has no stored value and no default
		/// concatenation. The fixed file name goes straight to the owner's resolver.
		/// </summary>
		internal string Dummy
		{
			get { return Owner.GetResolvedImageFilesPath("dummy.gif");}
		}
		
		/// <summary>
		/// The expand/collapse pair resolves "Collapse.gif" here and "Expand.gif" in EBExpand.
		/// </summary>
		internal string EBCollapse
		{
			get {return Owner.GetResolvedImageFilesPath("Collapse.gif");}
		}

		internal string EBExpand
		{
			get {return Owner.GetResolvedImageFilesPath("Expand.gif");}
		}

		 /// <summary>
		 /// Sort-direction images resolve "sortup.gif" here and "sortdown.gif" in SortDesc.
		 /// </summary>
		 internal string SortAsc
		{
			get {return Owner.GetResolvedImageFilesPath("sortup.gif");}
		}

		internal string SortDesc
		{
			get {return Owner.GetResolvedImageFilesPath("sortdown.gif");}
		}		
		
		/// <summary>
		/// Grouping-state images resolve "group.gif" here and "ungroup.gif" in Ungrouped.
		/// </summary>
		internal string Grouped
		{
			get {return Owner.GetResolvedImageFilesPath("group.gif");}
		}		
		
		internal string Ungrouped
		{
			get {return Owner.GetResolvedImageFilesPath("ungroup.gif");}
		}		

		/// <summary>
		/// Hint arrows resolve "hintarrowup.gif" here and "hintarrowdown.gif" in ArrowDown.
		/// </summary>
		internal string ArrowUp
		{
			get {return Owner.GetResolvedImageFilesPath("hintarrowup.gif");}
		}		

		internal string ArrowDown
		{
			get {return Owner.GetResolvedImageFilesPath("hintarrowdown.gif");}
		}		

		//<summary>Gets the Indicator Image Resolved File path</summary>
		public string GetIndicator()
		{
			// Reads the effective Indicator value, whether stored or default, and resolves only
			// its file name through the owner. Every Get* method below works the same way for its
			// own property.
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.Indicator);
		}
		//<summary>Gets the BtnFirst Image Resolved File path</summary>
		public string GetBtnFirst()
		{
			// With ImageFilesPath "images/" and nothing stored, BtnFirst is "images/btnFirst.gif".
			// The result is then Owner.GetResolvedImageFilesPath("btnFirst.gif").
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnFirst);
		}
		//<summary>Gets the BtnPrevPage Image Resolved File path</summary>
		public string GetBtnPrevPage()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnPrevPage);
		}
		//<summary>Gets the BtnPrev Image Resolved File path</summary>
		public string GetBtnPrev()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnPrev);
		}
		//<summary>Gets the BtnChPS Image Resolved File path</summary>
		public string GetBtnChPS()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnChPS);
		}
		//<summary>Gets the BtnNext Image Resolved File path</summary>
		public string GetBtnNext()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnNext);
		}
		//<summary>Gets the BtnNextPage Image Resolved File path</summary>
		public string GetBtnNextPage()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnNextPage);
		}
		//<summary>Gets the BtnLast Image Resolved File path</summary>
		public string GetBtnLast()

		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnLast);
		}
		//<summary>Gets the BtnDisabledNext Image Resolved File path</summary>
		public string GetDisabledBtnNext()
		{
			// Resolves the disabled next-button image by file name, exactly as GetBtnNext does for
			// the enabled one.
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnNext);
		}
		//<summary>Gets the DisabledBtnPrev Image Resolved File path</summary>
		public string GetDisabledBtnPrev()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnPrev);
		}
		//<summary>Gets the DisabledBtnFirst Image Resolved File path</summary>
		public string GetDisabledBtnFirst()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnFirst);
		}
		//<summary>Gets the DisabledBtnLast Image Resolved File path</summary>
		public string GetDisabledBtnLast()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnLast);
		}
		//<summary>Gets the DisabledBtnNextpage Image Resolved File path</summary>
		public string GetDisabledBtnNextpage()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnNextpage);
		}
		//<summary>Gets the DisabledBtnPrevpage Image Resolved File path</summary>
		public string GetDisabledBtnPrevpage()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.DisabledBtnPrevpage);
		}
		// <summary>Gets the BtnPrint Image Resolved File path</summary>
		public string GetBtnPrint()
		{
			// A custom BtnPrint such as "skin/print2.gif" resolves as "print2.gif" through the
			// owner, not as "skin/print2.gif".
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnPrint);
		}
		//<summary>Gets the NewRow Image Resolved File path</summary>
		public string GetNewRow()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.NewRow);
		}
		//<summary>Gets the BtnEdit Image Resolved File path</summary>
		public string GetBtnEdit()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnEdit);
		}
		//<summary>Gets the BtnDel Image Resolved File path</summary>
		public string GetBtnDel()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnDel);
		}
		//<summary>Gets the BtnRefresh Image Resolved File path</summary>
		public string GetBtnRefresh()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnRefresh);
		}
		//<summary>Gets the BtnSave Image Resolved File path</summary>
		public string GetBtnSave()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnSave);
		}
		//<summary>Gets the BtnCancel Image Resolved File path</summary>
		public string GetBtnCancel()
		{
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnCancel);
		}
		//<summary>Gets the BtnGoToPage Image Resolved File path</summary>
		public string GetBtnGoToPage()
		{
			// Uses the BtnGoToPage property and therefore its "BBGoToPg" key, so it needs no
			// special handling.
			return ReplaceDefaultImageFilePathWithResolvedImageFilesPath(this.BtnGoToPage);
		}

		/// <summary>
		/// Converts any image path into the owner's resolved path by keeping only the segment after
		/// the last forward slash.
		/// </summary>
		private string ReplaceDefaultImageFilePathWithResolvedImageFilesPath(string defaultImgPath)
		{
			// Only '/' is searched. A value that uses backslashes, such as "img\\a.gif", has no
			// match, and the whole string is passed on.
			int index = defaultImgPath.LastIndexOf("/");
			// When there is no slash, index is -1 and Substring(0) returns the full string. For
			// "a/b/c.gif", index is 3 and the name is "c.gif".
			string imgName = defaultImgPath.Substring(index + 1);
			// The directory part of the input is dropped, so the result depends only on the file
			// name and on how the owner resolves it.
			defaultImgPath = Owner.GetResolvedImageFilesPath(imgName);
			return defaultImgPath;
		}

		/// <summary>
		/// Compares the effective value with the default instead of checking for the key, so a
		/// value equal to the default is never persisted. Because the setter never stores the
		/// default, this normally reports true only when a custom value is stored.
		/// </summary>
		private bool ShouldSerializeIndicator()
		{
			if (this.Indicator == Owner.ImageFilesPath + "Indicator.gif")
				return false;
			return true;
		}
		
		/// <summary>
		/// Removing the key makes the getter fall back to ImageFilesPath + "Indicator.gif" again.
		/// This method does not call Changed().
		/// </summary>
		private void ResetIndicator()
		{
			ViewState.Remove("Indicator");
		}
		
		private bool ShouldSerializeBtnFirst()
		{
			// The default string is rebuilt here with the same file name as the getter. If one
			// file name changes without the other, the default would start being serialized.
			if (this.BtnFirst == Owner.ImageFilesPath + "btnFirst.gif")
				return false;
			return true;
		}
		
		private void ResetBtnFirst()
		{
			// Removes only this property's key; the other images keep their stored values.
			ViewState.Remove("BtnFirst");
		}	

		private bool ShouldSerializeBtnPrevPage()
		{
			// Uses "btnPrevpage.gif", matching the getter's fallback for BtnPrevPage.
			if (this.BtnPrevPage == Owner.ImageFilesPath + "btnPrevpage.gif")
				return false;
			return true;
		}
		
		private void ResetBtnPrevPage()
		{
			ViewState.Remove("BtnPrevPage");
		}	

		private bool ShouldSerializeBtnPrev()
		{
			if (this.BtnPrev == Owner.ImageFilesPath + "btnPrev.gif")
				return false;
			return true;
		}
		
		private void ResetBtnPrev()
		{
			ViewState.Remove("BtnPrev");
		}	

		private bool ShouldSerializeBtnChPS()
		{
			// Compares against "btnPgsize.gif", the same default as the BtnChPS getter.
			if (this.BtnChPS == Owner.ImageFilesPath + "btnPgsize.gif")
				return false;
			return true;
		}
		
		private void ResetBtnChPS()
		{
			ViewState.Remove("BtnChPS");
		}	

		private bool ShouldSerializeBtnNext()
		{
			if (this.BtnNext == Owner.ImageFilesPath + "btnNext.gif")
				return false;
			return true;
		}
		
		private void ResetBtnNext()
		{
			ViewState.Remove("BtnNext");
		}	

		private bool ShouldSerializeBtnNextPage()
		{
			// Checks against "btnNextpage.gif", the getter's fallback for BtnNextPage.
			if (this.BtnNextPage == Owner.ImageFilesPath + "btnNextpage.gif")
				return false;
			return true;
		}
		
		private void ResetBtnNextPage()
		{
			ViewState.Remove("BtnNextPage");
		}	
		
		private bool ShouldSerializeBtnLast()
		{
			if (this.BtnLast == Owner.ImageFilesPath + "btnLast.gif")
				return false;
			return true;
		}
		
		private void ResetBtnLast()
		{
			ViewState.Remove("BtnLast");
		}

		private bool ShouldSerializeDisabledBtnNext()
		{
			// Same test as the if/return form above, written as a single inequality. It returns
			// true when the effective value differs from the disabled default.
			return this.DisabledBtnNext != Owner.ImageFilesPath + "disabled_btnNext.gif";
		}
		
		private void ResetDisabledBtnNext()
		{
			// Clears the disabled next-button entry so that the "disabled_btnNext.gif" default
			// applies again.
			ViewState.Remove("DisabledBtnNext");
		}

		private bool ShouldSerializeDisabledBtnPrev()
		{
			return this.DisabledBtnPrev != Owner.ImageFilesPath + "disabled_btnPrev.gif";
		}
		
		private void ResetDisabledBtnPrev()
		{
			ViewState.Remove("DisabledBtnPrev");
		}

		private bool ShouldSerializeDisabledBtnFirst()
		{
			return this.DisabledBtnFirst != Owner.ImageFilesPath + "disabled_btnFirst.gif";
		}
		
		private void ResetDisabledBtnFirst()
		{
			ViewState.Remove("DisabledBtnFirst");
		}

		private bool ShouldSerializeDisabledBtnLast()
		{
			return this.DisabledBtnLast != Owner.ImageFilesPath + "disabled_btnLast.gif";
		}
		
		private void ResetDisabledBtnLast()
		{
			ViewState.Remove("DisabledBtnLast");
		}

		private bool ShouldSerializeDisabledBtnNextpage()
		{
			// Compares against "disabled_btnNextpage.gif", the default used by the
			// DisabledBtnNextpage getter.
			return this.DisabledBtnNextpage != Owner.ImageFilesPath + "disabled_btnNextpage.gif";
		}
		
		private void ResetDisabledBtnNextpage()
		{
			ViewState.Remove("DisabledBtnNextpage");
		}

		private bool ShouldSerializeDisabledBtnPrevpage()
		{
			return this.DisabledBtnPrevpage != Owner.ImageFilesPath + "disabled_btnPrevpage.gif";
		}
		
		private void ResetDisabledBtnPrevpage()
		{
			ViewState.Remove("DisabledBtnPrevpage");
		}

		private bool ShouldSerializeBtnPrint()
		{ 
			// Reports true when BtnPrint differs from ImageFilesPath + "btnPrint.gif".
			return this.BtnPrint != Owner.ImageFilesPath + "btnPrint.gif";
		}

		/// <summary>
		/// Removes the "BtnPrint" key, which is the entry the BtnPrint property reads and writes,
		/// so BtnPrint returns to its default.
		/// </summary>
		private void ResetDisabledBtnPrint()
		{
			ViewState.Remove("BtnPrint");
		}	

		private bool ShouldSerializeNewRow()
		{
			// Checks against "Newrow.gif", the same casing as the NewRow getter and setter.
			if (this.NewRow == Owner.ImageFilesPath + "Newrow.gif")
				return false;
			return true;
		}
		
		private void ResetNewRow()
		{
			ViewState.Remove("NewRow");
		}	
		
		private bool ShouldSerializeBtnEdit()
		{
			if (this.BtnEdit == Owner.ImageFilesPath + "btnEdit.gif")
				return false;
			return true;
		}
		
		private void ResetBtnEdit()
		{
			ViewState.Remove("BtnEdit");
		}	

		private bool ShouldSerializeBtnDel()
		{
			// Reports false for the "btnDel.gif" default, so an unchanged delete image is not
			// persisted.
			if (this.BtnDel == Owner.ImageFilesPath + "btnDel.gif")
				return false;
			return true;
		}
		
		private void ResetBtnDel()
		{
			ViewState.Remove("BtnDel");
		}	
		
		private bool ShouldSerializeBtnRefresh()
		{
			if (this.BtnRefresh == Owner.ImageFilesPath + "btnRefresh.gif")
				return false;
			return true;
		}
		
		private void ResetBtnRefresh()
		{
			ViewState.Remove("BtnRefresh");
		}	
		
		private bool ShouldSerializeBtnSave()
		{
			// The same default check for the save button, against "btnSave.gif".
			if (this.BtnSave == Owner.ImageFilesPath + "btnSave.gif")
				return false;
			return true;
		}
		
		private void ResetBtnSave()
		{
			ViewState.Remove("BtnSave");
		}	
		
		private bool ShouldSerializeBtnCancel()
		{
			if (this.BtnCancel == Owner.ImageFilesPath + "btnCancel.gif")
				return false;
			return true;
		}
		
		private void ResetBtnCancel()
		{
			ViewState.Remove("BtnCancel");
		}	
		
		private bool ShouldSerializeBtnGoToPage()
		{
			// The default compared is "btnGotopage.gif". The stored value it reads comes from the
			// "BBGoToPg" key through the property.
			if (this.BtnGoToPage == Owner.ImageFilesPath + "btnGotopage.gif")
				return false;
			return true;
		}
		
		private void ResetBtnGoToPage()
		{
			// The key must stay "BBGoToPg" to match the BtnGoToPage getter and setter. Removing
			// "BtnGoToPage" would leave the stored value in place.
			ViewState.Remove("BBGoToPg");
		}	
		
	}
}

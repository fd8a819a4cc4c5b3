/*
 * Builds the CSS class names, image URLs and table options that a grouping grid uses for the skin
 * chosen by its auto-format name. The base class derives every class name by adding a fixed suffix
 * to BaseCssClass. It resolves images as web resources embedded with GridGroupingControl. The
 * three subclasses change only the row heights and the row-header flag of the Skin options.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    using System;
	using System.Web;
	using System.Web.UI;
	using Syncfusion.Windows.Forms.Grid;
	using Syncfusion.Web.UI.WebControls.Shared.Common;

	#region GridAutoFormatSettingBase
	/// <summary>
	/// Default skin settings. The properties are virtual so a skin can swap single class names or
	/// images while keeping the shared naming scheme.
	/// </summary>
	internal class GridAutoFormatSettingBase : CommonAutoFormatBase
    {
        #region consts
		private const System.Web.UI.WebControls.GridLines c_glGridLines = System.Web.UI.WebControls.GridLines.Both;
		#endregion consts

		#region constructors

		public GridAutoFormatSettingBase(IAutoFormat iHost) : base(iHost){}

		#endregion constructors

		#region Properties

		public virtual string CollapseButtonImgSrc
		{	
			get
			{				
				// GetWebResourceUrl turns the embedded resource name into a URL the browser can
				// fetch. This needs HostControl and its Page to be set.
				return HostControl.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.col.gif");
			}
		}

		public virtual string ExpandButtonImgSrc
		{	
			get
			{				
				return HostControl.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.exp.gif");
			}
		}

		/// <summary>
		/// Strips spaces from Name and adds a prefix. If Name is "Office 2007 Blue", this gives
		/// "GridOffice2007Blue", and the stylesheet must define classes under that prefix.
		/// </summary>
		public virtual string BaseCssClass
		{
			get { return "Grid" + this.Name.Replace(" ", string.Empty); }
		}

		/// <summary>
		/// Each class name below is BaseCssClass plus a suffix, for example
		/// "GridOffice2007BlueEditFormCaption".
		/// </summary>
		public virtual string EditFormCaptionCssClass 
		{
			get { return this.BaseCssClass + "EditFormCaption"; }
		}

		public virtual string EditFormColumnCssClass 
		{
			get { return this.BaseCssClass + "EditFormColumn"; }
		}

		public virtual string EditFormFieldCssClass 
		{
			get { return this.BaseCssClass + "EditFormField"; }
		}

		public virtual string ButtonBarCssClass 
		{
			get { return this.BaseCssClass + "ButtonBar"; }
		}

		public virtual string ButtonBarEditCssClass 
		{
			get { return this.BaseCssClass + "ButtonBarEdit"; }
		}

		public virtual string ExpandButtonCssClass 
		{
			get { return this.BaseCssClass + "ExpandButton"; }
		}
		
		public virtual string GroupDropAreaCssClass 
		{
			get { return this.BaseCssClass + "GroupDropArea"; }
		}

		public virtual string FilterBarCellCssClass 
		{
			get { return this.BaseCssClass + "FilterBarCell"; }
		}

		public virtual string CustomButtonCssClass 
		{
			get { return this.BaseCssClass + "CustomButton"; }
		}

		public virtual string FilterBarAreaCssClass 
		{
			get { return this.BaseCssClass + "FilterBarArea"; }
		}

		public virtual string SortUpImg
		{
			// The image is picked per skin by putting BaseCssClass into the resource name, for
			// example "...Images.Sort.GridVistaSortUp.gif". A skin needs a matching embedded
			// image.
			get { return HostControl.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.Sort." + this.BaseCssClass + "SortUp.gif"); }
		}

		public virtual string SortDownImg
		{
			get { return HostControl.Page.ClientScript.GetWebResourceUrl(typeof(GridGroupingControl), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.Images.Sort." + this.BaseCssClass + "SortDown.gif"); }
		}

		/// <summary>
		/// Null when the host is not a GridGroupingControl. The image URL properties then fail when
		/// they read Page.
		/// </summary>
		public GridGroupingControl HostControl { get { return AutoFormatControl as GridGroupingControl; } }
		public virtual GridTableOptionsStyleInfo Skin 
		{ 
			get 
			{
				// Returns GridTableOptionsStyleInfo.Default. Overrides read this value and then
				// set their own row heights on it.
				return GridTableOptionsStyleInfo.Default;
			} 
		}

		/// <summary>
		/// Builds a new appearance object on every read and gives each cell type, including
		/// alternate records, summaries and the filter bar, a class named from BaseCssClass.
		/// </summary>
		public virtual GridTableCellAppearance Appearance
		{
			get 
			{
				GridTableCellAppearance appearance = new GridTableCellAppearance();
				
				appearance.RowHeaderCell.CssClass = this.BaseCssClass + "RowHeaders";
				appearance.ColumnHeaderCell.CssClass = this.BaseCssClass + "ColumnHeaders";
				appearance.GroupHeaderRowHeaderCell.CssClass = this.BaseCssClass + "GroupedColumnHeaders";
				appearance.TopLeftHeaderCell.CssClass = this.BaseCssClass + "TopLeftHeaderCell";

				appearance.AnyRecordFieldCell.CssClass = this.BaseCssClass + "AnyRecord";
				appearance.GroupCaptionCell.CssClass = this.BaseCssClass + "GroupCaption";
				appearance.GroupCaptionPlusMinusCell.CssClass = this.BaseCssClass + "PlusMinus";
				appearance.GroupIndentCell.CssClass = this.BaseCssClass + "GroupIndentCell";
				appearance.RecordPreviewCell.CssClass = this.BaseCssClass + "RecordPreview"; 	
				appearance.AlternateRecordFieldCell.CssClass = this.BaseCssClass + "AlternateRecord"; 

				appearance.AnySummaryCell.CssClass = this.BaseCssClass + "AnySummary";
				appearance.FilterBarCell.CssClass = this.BaseCssClass + "FilterBarCell";

				return appearance;
			}
		}


		#endregion Properties
	}
    #endregion GridAutoFormatSettingBase

    #region GridAutoFormatSetting_Simple
    /// <summary>
    /// Used for the three Office 2003 skins. It sets both record and column header rows to 21 and
    /// shows the row header.
    /// </summary>
    internal class GridAutoFormatSetting_Simple : GridAutoFormatSettingBase
    {
        public GridAutoFormatSetting_Simple(IAutoFormat iHost): base(iHost){}

		public override GridTableOptionsStyleInfo Skin 
		{ 
			get 
			{
                GridTableOptionsStyleInfo si = base.Skin;
                si.RecordRowHeight = 21;
                si.ColumnHeaderRowHeight = 21;
				si.ShowRowHeader = true;
				return si;
			} 
		}
	}
	#endregion GridAutoFormatSetting_Simple

	#region GridAutoFormatSetting_Advanced

	/// <summary>
	/// Used for Monochrome and the solid-colour skins. It starts from the Simple options and raises
	/// the column header row to 28.
	/// </summary>
	internal class GridAutoFormatSetting_Advanced : GridAutoFormatSetting_Simple
    {
		public GridAutoFormatSetting_Advanced(IAutoFormat iHost) : base(iHost) {}

		public override GridTableOptionsStyleInfo Skin 
		{ 
			get 
			{
				GridTableOptionsStyleInfo si = base.Skin;

                si.RecordRowHeight = 21;
                si.ColumnHeaderRowHeight = 28;
                si.ShowRowHeader = true;
				
				return si;
			} 
		}
	}
	#endregion GridAutoFormatSetting_Advanced

	#region GridAutoFormatSetting_Vista
	/// <summary>
	/// Used for Vista, Chrome, the Office 2007 skins, MAC, VS 2008 and WM Player. It starts from
	/// the Simple options and sets the column header row to 27.
	/// </summary>
	internal class GridAutoFormatSetting_Vista : GridAutoFormatSetting_Simple
    {
		public GridAutoFormatSetting_Vista(IAutoFormat iHost) : base(iHost)
		{
		}

		public override GridTableOptionsStyleInfo Skin 
		{ 
			get 
			{
				GridTableOptionsStyleInfo si = base.Skin;
                si.RecordRowHeight = 21;
                si.ColumnHeaderRowHeight = 27;
                si.ShowRowHeader = true;

				return si;
			} 
		}
	}
	#endregion GridAutoFormatSetting_Vista
}

/*
 * CSS class names for pager parts. PagerConstants.EditItemSkin gets "Disabled" appended for the
 * edit links of a disabled pager. Only the last four are compile-time constants; the rest are
 * static readonly fields.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public class PagerConstants
	{
		public static readonly string GridPagerSkin = "GridPager";
		public static readonly string NextPrevItemSkin = "NextPrevItem";
		public static readonly string NextPrevItemDisabledSkin = "NextPrevItemDisabled";
		public static readonly string Default = "Default";
		public static readonly string CurrentItemSkin = "CurrentItem";
		public static readonly string NumericItemSkin = "NumericItem";
        public static readonly string EditItemSkin = "EditItem";
        public const string DefaultFirstSkin = "FirstItem";
        public const string DefaultNextSkin = "NextItem";
        public const string DefaultLastSkin = "LastItem";
        public const string DefaultPrevSkin = "PrevItem";
	}
}

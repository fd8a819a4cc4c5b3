namespace Syncfusion.Windows.Forms.Grid
{
    public class GridStyleInfo : Syncfusion.Styles.StyleInfoBase { }
    public class GridFontInfo { }
    public class GridBorder { }
    public class GridRangeInfo { }
    public class GridModel { }
    public class GridCellModelBase { }
    public class GridStaticCellModel : GridCellModelBase { }
    public class GridHeaderCellModel : GridStaticCellModel { }
    public class GridQueryBounds { }
    public class GridCellTextEventArgs : System.EventArgs { }
    public delegate void GridCellTextEventHandler(object sender, GridCellTextEventArgs e);
    public class GridQueryCoveredRangeEventArgs : System.EventArgs { }
    public class GridCellTypeNameConverter : System.ComponentModel.StringConverter { }
    public class GridPropertyStandardValuesList { }
    public class GridListControl { }
    public class GridListControlChild { }
    public class GridCellValidateValueInfo { }
    public interface ITableProvider { }
    public enum GridBorderStyle { NotSet, None, Standard, Solid, Dotted, Dashed, DashDot, DashDotDot }
    public enum GridBorderWeight { ExtraThin, Thin, Medium, Thick, ExtraThick }
    public enum GridHorizontalAlignment { Left, Center, Right }
    public enum GridVerticalAlignment { Top, Middle, Bottom }
    public enum GridImageSizeMode { Default, CenterImage }
}

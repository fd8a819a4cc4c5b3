namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    public class GridEngine : Syncfusion.Grouping.Engine { }
    public class GridTable : Syncfusion.Grouping.Table { }
    public class GridChildTable : Syncfusion.Grouping.ChildTable { }
    public class GridRecord : Syncfusion.Grouping.Record { }
    public class GridCaptionRow : Syncfusion.Grouping.CaptionRow { }
    public class GridSummaryRow : Syncfusion.Grouping.SummaryRow { }
    public class GridTableDescriptor : Syncfusion.Grouping.TableDescriptor { }
    public class GridColumnDescriptor : Syncfusion.Grouping.DescriptorBase { }
    public class GridColumnDescriptorCollection { }
    public class GridVisibleColumnDescriptor : Syncfusion.Grouping.DescriptorBase { }
    public class GridVisibleColumnDescriptorCollection { }
    public class GridColumnSetDescriptor : Syncfusion.Grouping.DescriptorBase { }
    public class GridStackedHeaderDescriptor : Syncfusion.Grouping.DescriptorBase { }
    public class GridTableCellStyleInfo : Syncfusion.Windows.Forms.Grid.GridStyleInfo { }
    public class GridTableCellStyleInfoIdentity : Syncfusion.Styles.StyleInfoIdentityBase { }
    public class GridGroupOptionsStyleInfo : Syncfusion.Styles.StyleInfoBase { }
    public class GridGroupOptionsStyleInfoIdentity : Syncfusion.Styles.StyleInfoIdentityBase { }
    public class GridTableOptionsStyleInfo : Syncfusion.Styles.StyleInfoBase { }
    public class GridTableCellAppearance { }
    public class GridTableBaseStyleCollection { }
    public class GridRow : System.Web.UI.WebControls.TableRow { }
    public class GridCellBase : System.Web.UI.WebControls.TableCell { }
    public class GridCell : GridCellBase { }
    public class GridButtonBarItemCellTemplated : GridCellBase { }
    public class GridFormEditCell : GridCellBase { }
    public class DerivedDropDownList : System.Web.UI.WebControls.DropDownList { }
    public class PageInfoCollection { }
    public class GridQueryCustomSummaryEventArgs : System.EventArgs { }
    public class GridQueryCaptionTextEventArgs : System.EventArgs { }
    public class GridQueryAddColumnEventArgs : System.EventArgs { }
    public class GridQueryAddVisibleColumnEventArgs : System.EventArgs { }
    public class GridTableOptionsChangedEventArgs : System.EventArgs { }
    public class GridTableCellStyleInfoEventArgs : System.EventArgs { }
    public class GridTableCellStyleInfoChangedEventArgs : System.EventArgs { }
    public class SRCategoryAttribute : System.Attribute { public SRCategoryAttribute(params object[] args) { } }
    public class SRDescriptionAttribute : System.Attribute { public SRDescriptionAttribute(params object[] args) { } }
    public class CollectionItemTypesAttribute : System.Attribute { public CollectionItemTypesAttribute(params object[] args) { } }
}

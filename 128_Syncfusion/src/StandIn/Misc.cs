// Written from their callers: small types of the grid web control's own assembly that are not among the
// files: event arguments of the grid's events, the designer attributes and designers its classes name,
// the paging context of the pass-through data source and the cell-object factory.
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>Category shown in the designer's property grid.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRCategoryAttribute : CategoryAttribute
    {
        public SRCategoryAttribute(string category) : base(category) { }
    }

    /// <summary>Description shown in the designer's property grid.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class SRDescriptionAttribute : DescriptionAttribute
    {
        public SRDescriptionAttribute(string description) : base(description) { }
    }

    public class GridQueryCustomSummaryEventArgs : EventArgs
    {
        public GridQueryCustomSummaryEventArgs(GridSummaryColumnDescriptor summaryColumn, Group group)
        {
            SummaryColumn = summaryColumn;
            Group = group;
        }

        public GridSummaryColumnDescriptor SummaryColumn { get; }
        public Group Group { get; }
    }

    public class GridQueryAddColumnEventArgs : CancelEventArgs
    {
        public GridQueryAddColumnEventArgs(GridColumnDescriptor column) { Column = column; }
        public GridColumnDescriptor Column { get; set; }
    }

    public class GridQueryAddVisibleColumnEventArgs : CancelEventArgs
    {
        public GridQueryAddVisibleColumnEventArgs(GridVisibleColumnDescriptor column) { Column = column; }
        public GridVisibleColumnDescriptor Column { get; set; }
    }

    public class GridTableOptionsChangedEventArgs : EventArgs
    {
        public GridTableOptionsChangedEventArgs(GridTableOptionsStyleInfo tableOptions, Syncfusion.Styles.StyleInfoProperty sip)
        {
            TableOptions = tableOptions;
            Sip = sip;
        }

        public GridTableOptionsStyleInfo TableOptions { get; }
        public Syncfusion.Styles.StyleInfoProperty Sip { get; }
    }

    /// <summary>Paging state of a pass-through data source.</summary>
    [Serializable]
    public class PagingContext : IPagingContext
    {
        public int PageSize { get; set; }
        public int TotalRecordCount { get; set; }
        public int StartIndex { get; set; }
        public int CurrentIndex { get; set; }
    }

    /// <summary>Designer of the pass-through grouping data source.</summary>
    public class PassThruGroupingDesigner : System.Web.UI.Design.ControlDesigner
    {
    }

    /// <summary>Creates the grid's cell models.</summary>
    public class GridGroupingCellObjectFactory
    {
    }

    /// <summary>Holds the factory the grid's cell models come from.</summary>
    public static class GridFactoryProvider
    {
        public static GridGroupingCellObjectFactory Factory { get; private set; }

        public static void Init(GridGroupingCellObjectFactory factory) => Factory = factory;
    }
}

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
    /// <summary>Collection editor of a bar's items.</summary>
    public class BarItemCollectionEditor : GroupingCollectionEditor
    {
        public BarItemCollectionEditor(Type type) : base(type) { }
        protected override Type CreateCollectionItemType() => typeof(ButtonBarItem);
    }

    /// <summary>Designer dialog that edits the grid's properties in a property grid.</summary>
    public class EditorForm : Form
    {
        private readonly PropertyGrid propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };

        public EditorForm()
        {
            Text = "GridGroupingControl";
            var ok = new Button { Text = "OK", DialogResult = DialogResult.Yes, Dock = DockStyle.Bottom };
            Controls.Add(propertyGrid);
            Controls.Add(ok);
            AcceptButton = ok;
        }

        public GridGroupingControl GridControl
        {
            get => propertyGrid.SelectedObject as GridGroupingControl;
            set => propertyGrid.SelectedObject = value;
        }

        /// <summary>The property grid edits the grid directly; saving tells the designer about the changes.</summary>
        public void SaveChanges() => GridControl?.OnSerialPropertiesChanged();
    }
}

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers
{
    using System.ComponentModel.Design;

    /// <summary>Builds a smart-tag item collection from an array (the framework collection has no such constructor).</summary>
    internal static class DesignerActionItems
    {
        public static DesignerActionItemCollection Create(DesignerActionItem[] items)
        {
            var collection = new DesignerActionItemCollection();
            foreach (DesignerActionItem item in items)
                collection.Add(item);
            return collection;
        }
    }
}

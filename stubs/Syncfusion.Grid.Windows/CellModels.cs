// Stand-in for the Windows Forms grid's cell models: a cell model turns a cell value into display text
// and measures it. The grid web control derives its header and indent cell models from these.
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Syncfusion.Windows.Forms.Grid
{
    /// <summary>Names of the cell types a style's CellType takes; the grid picks a cell's editor by them.</summary>
    public static class GridCellTypeName
    {
        public const string ComboBox = "ComboBox";
    }

    /// <summary>The bounds a preferred-size query measures against.</summary>
    public enum GridQueryBounds { Width, Height }

    [Serializable]
    public class GridCellModelBase : ISerializable
    {
        public GridCellModelBase(GridModel grid) { Grid = grid; }

        protected GridCellModelBase(SerializationInfo info, StreamingContext context) { }

        public GridModel Grid { get; }

        public bool AllowMerging { get; set; }

        /// <summary>The text shown for a value: the style's format applied to it.</summary>
        public virtual string GetFormattedText(GridStyleInfo style, object value, int textInfo)
        {
            if (value == null || value is DBNull)
                return string.Empty;
            string format = style?.Format;
            if (!string.IsNullOrEmpty(format) && value is IFormattable f)
                return f.ToString(format, style.CultureInfo);
            return Convert.ToString(value, style?.CultureInfo);
        }

        /// <summary>The client size the cell's text needs.</summary>
        protected virtual Size OnQueryPrefferedClientSize(Graphics g, int rowIndex, int colIndex, GridStyleInfo style, GridQueryBounds queryBounds)
        {
            string text = GetFormattedText(style, style?.CellValue, 0);
            using (Font font = new Font(style?.Font?.Facename ?? "Tahoma", style != null && style.Font.Size > 0 ? style.Font.Size : 8f))
                return Size.Ceiling(g.MeasureString(text, font));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context) { }
    }

    [Serializable]
    public class GridStaticCellModel : GridCellModelBase
    {
        public GridStaticCellModel(GridModel grid) : base(grid) { }
        protected GridStaticCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }

    [Serializable]
    public class GridHeaderCellModel : GridStaticCellModel
    {
        public GridHeaderCellModel(GridModel grid) : base(grid) { AllowMerging = true; }
        protected GridHeaderCellModel(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}

// Stand-in for small Windows Forms grid types the grid web control names: cell-text and covered-range event
// arguments, the list-control child and the table-provider interface.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Syncfusion.Windows.Forms.Grid
{
    public class GridCellTextEventArgs : EventArgs
    {
        public GridCellTextEventArgs(GridStyleInfo style, string text)
        {
            Style = style;
            Text = text;
        }

        public GridStyleInfo Style { get; }
        public string Text { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void GridCellTextEventHandler(object sender, GridCellTextEventArgs e);

    /// <summary>
    /// Only cell ranges exist in this stub, built from top, left, bottom and right. The library's
    /// range can also stand for whole rows, whole columns or the whole table.
    /// </summary>
    public class GridRangeInfo : IEquatable<GridRangeInfo>
    {
        private GridRangeInfo(int top, int left, int bottom, int right) { Top = top; Left = left; Bottom = bottom; Right = right; }
        public static GridRangeInfo Cells(int top, int left, int bottom, int right) => new GridRangeInfo(top, left, bottom, right);
        public static GridRangeInfo Cell(int row, int col) => new GridRangeInfo(row, col, row, col);
        public static GridRangeInfo FromTlhw(int top, int left, int height, int width) => new GridRangeInfo(top, left, top + height - 1, left + width - 1);
        public bool Equals(GridRangeInfo other) => other is object && Top == other.Top && Left == other.Left && Bottom == other.Bottom && Right == other.Right;
        public override bool Equals(object obj) => Equals(obj as GridRangeInfo);
        public override int GetHashCode() => ((Top * 397) ^ Left) * 31 + Bottom * 7 + Right;
        public static bool operator ==(GridRangeInfo a, GridRangeInfo b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(GridRangeInfo a, GridRangeInfo b) => !(a == b);
        public static GridRangeInfo Empty => new GridRangeInfo(-1, -1, -1, -1);
        public int Top { get; }
        public int Left { get; }
        public int Bottom { get; }
        public int Right { get; }
        public bool IsEmpty => Top < 0;
        public int Width => Right - Left + 1;
        public int Height => Bottom - Top + 1;
    }

    public class GridQueryCoveredRangeEventArgs : EventArgs
    {
        public GridQueryCoveredRangeEventArgs(int rowIndex, int colIndex, GridRangeInfo range) : this(rowIndex, colIndex) { Range = range; }

        public GridQueryCoveredRangeEventArgs(int rowIndex, int colIndex)
        {
            RowIndex = rowIndex;
            ColIndex = colIndex;
            Range = GridRangeInfo.Empty;
        }

        public int RowIndex { get; }
        public int ColIndex { get; }
        public GridRangeInfo Range { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>The standard values a type converter offers, as a list of Value items.</summary>
    public class GridPropertyStandardValuesList : ArrayList
    {
        public GridPropertyStandardValuesList(string valueMember, Type propertyType)
        {
            ValueMember = valueMember;
            PropertyType = propertyType;
        }

        public string ValueMember { get; }
        public Type PropertyType { get; }
    }
}

/*
 * Defines a grid theme as static read-only colors per cell kind and a constant Tahoma 8 font, with
 * no methods or instance state.
 */
using System.Drawing;

/// <summary>
/// Represents Office2003Silver class.
/// </summary>
public class Office2003Silver
{
    public static readonly Color RecordFieldCell = Color.FromArgb(240, 243, 248);
    /// <summary>
    /// Identical to RecordFieldCell, so alternate rows are not banded. The border pair below is the
    /// same as in Office2003Blue and Office2003Olive.
    /// </summary>
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(240, 243, 248);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(201, 201, 217);
    public static readonly Color GroupCaptionCell = Color.FromArgb(238, 237, 243);
    public static readonly Color SummaryRowCell = Color.FromArgb(123, 122, 140);
    public static readonly Color SummaryRowForeColor = Color.White;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(102, 147, 205);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(173, 209, 255);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

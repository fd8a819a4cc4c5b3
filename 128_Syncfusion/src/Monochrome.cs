/*
 * Defines a theme as static read-only colors for each cell kind plus a constant font name and
 * size. Nothing is computed, so each value stays fixed once the type loads.
 */
using System.Drawing;

/// <summary>
/// Represents Monochrome class.
/// </summary>
public class Monochrome
{
    public static readonly Color RecordFieldCell = Color.FromArgb(247, 247, 247);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(235, 235, 235);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(92, 92, 92);
    public static readonly Color GroupCaptionCell = Color.FromArgb(216, 216, 216);
    /// <summary>
    /// Shares the value 216, 216, 216 with GroupCaptionCell, and SummaryRowForeColor below sets
    /// White rather than Black for summary text.
    /// </summary>
    public static readonly Color SummaryRowCell = Color.FromArgb(216, 216, 216);
    public static readonly Color SummaryRowForeColor = Color.White;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(188, 209, 227);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(188, 209, 227);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Defines a grid theme as static read-only colors keyed by cell kind plus a constant Tahoma 8
 * font, all fixed once the type loads.
 */
using System.Drawing;

/// <summary>
/// Represents Vista class.
/// </summary>
public class Vista
{
    public static readonly Color RecordFieldCell = Color.FromArgb(246, 249, 254);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(240, 243, 248);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(32, 99, 119);
    public static readonly Color GroupCaptionCell = Color.FromArgb(217, 240, 253);
    /// <summary>
    /// Equal to AlternateRecordFieldCell, so summary rows share the alternate row background, with
    /// Black text.
    /// </summary>
    public static readonly Color SummaryRowCell = Color.FromArgb(240, 243, 248);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

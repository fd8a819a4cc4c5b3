/*
 * Keeps one grid theme as static read-only cell colors and a constant Tahoma 8 font. Only
 * EmptyFieldCell is see-through, because Color.Transparent has zero alpha.
 */
using System.Drawing;

/// <summary>
/// Represents Office2007Black class.
/// </summary>
public class Office2007Black
{
    public static readonly Color RecordFieldCell = Color.FromArgb(240, 243, 248);
    /// <summary>
    /// Matches RecordFieldCell, so plain and alternate rows share 240, 243, 248 and show no banding
    /// between them.
    /// </summary>
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(240, 243, 248);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(60, 62, 60);
    public static readonly Color GroupCaptionCell = Color.FromArgb(150, 150, 150);
    public static readonly Color SummaryRowCell = Color.FromArgb(229, 231, 233);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(111, 112, 116);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(199, 203, 209);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Provides a grid theme as static read-only colors for each cell kind and a constant Tahoma 8
 * font, with no instance state.
 */
using System.Drawing;

/// <summary>
/// Represents Orange Class.
/// </summary>
public class Orange
{
    public static readonly Color RecordFieldCell = Color.FromArgb(247, 243, 239);
    /// <summary>
    /// Differs from RecordFieldCell, so record rows alternate between 247, 243, 239 and 255, 255,
    /// 255.
    /// </summary>
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(255, 255, 255);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(240, 116, 18);
    public static readonly Color GroupCaptionCell = Color.FromArgb(253, 225, 173);
    public static readonly Color SummaryRowCell = Color.FromArgb(255, 220, 182);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

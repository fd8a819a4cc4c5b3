/*
 * Holds a fixed palette of static read-only colors for each kind of grid cell, plus a constant
 * Tahoma 8 font, all read straight from the class with no instance or shared mutable state.
 */
using System.Drawing;

/// <summary>
/// Represents DarkYellowGreen class.
/// </summary>
public class DarkYellowGreen
{
    public static readonly Color RecordFieldCell = Color.FromArgb(255, 255, 255);
    /// <summary>
    /// Equal to RecordFieldCell, so plain and alternate record rows get the same background and
    /// show no banding.
    /// </summary>
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(255, 255, 255);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(249, 238, 107);
    public static readonly Color GroupCaptionCell = Color.FromArgb(255, 243, 108);
    public static readonly Color SummaryRowCell = Color.FromArgb(255, 213, 121);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Holds a fixed grid theme: static read-only colors per cell kind and a constant Tahoma 8 font,
 * which callers read without creating an instance.
 */
using System.Drawing;

/// <summary>
/// Represents SandyBrown class.
/// </summary>
public class SandyBrown
{
    public static readonly Color RecordFieldCell = Color.FromArgb(253, 236, 191);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(252, 230, 170);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(234, 200, 112);
    public static readonly Color GroupCaptionCell = Color.FromArgb(254, 227, 150);
    public static readonly Color SummaryRowCell = Color.FromArgb(255, 212, 166);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    /// <summary>
    /// This border pair is shared with DarkYellowGreen, Green, NavyBlue, Orange and Vista.
    /// </summary>
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

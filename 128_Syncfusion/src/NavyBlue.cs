/*
 * Provides a grid theme as static read-only colors for each cell kind and a constant Tahoma 8
 * font. The three-argument FromArgb calls give fully opaque colors.
 */
using System.Drawing;

/// <summary>
/// Represents NavyBlue class.
/// </summary>
public class NavyBlue
{
    public static readonly Color RecordFieldCell = Color.FromArgb(237, 243, 247);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(229, 238, 244);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(120, 166, 191);
    /// <summary>
    /// Equal to RecordFieldCell, so group captions use the same background as plain record rows,
    /// while alternate rows differ.
    /// </summary>
    public static readonly Color GroupCaptionCell = Color.FromArgb(237, 243, 247);
    public static readonly Color SummaryRowCell = Color.FromArgb(146, 147, 151);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Supplies one grid theme as static read-only cell colors and constant font settings. The values
 * are fixed once the type loads, and callers read them without creating an instance.
 */
using System.Drawing;

/// <summary>
/// Represents Green class.
/// </summary>
public class Green
{
    public static readonly Color RecordFieldCell = Color.FromArgb(230, 249, 151);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(236, 250, 178);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(247, 243, 239);
    /// <summary>
    /// Same value as RecordFieldCell, so group captions share the background of ordinary record
    /// rows, while the alternate rows use a different value.
    /// </summary>
    public static readonly Color GroupCaptionCell = Color.FromArgb(230, 249, 151);
    public static readonly Color SummaryRowCell = Color.FromArgb(235, 239, 241);
    public static readonly Color SummaryRowForeColor = Color.Black;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(167, 186, 197);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(176, 191, 222);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

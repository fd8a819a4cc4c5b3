/*
 * Sets a grid theme as fixed static colors per cell kind plus Tahoma at size 8. Because the fields
 * are static read-only, callers read them directly and cannot reassign them.
 */
using System.Drawing;

/// <summary>
/// Represents Office2003Olive class.
/// </summary>
public class Office2003Olive
{
    public static readonly Color RecordFieldCell = Color.FromArgb(228, 230, 199);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(239, 235, 206);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(165, 181, 114);
    public static readonly Color GroupCaptionCell = Color.FromArgb(191, 203, 155);
    /// <summary>
    /// Reuses RecordFieldCell's value 228, 230, 199, and White summary text is drawn over it.
    /// </summary>
    public static readonly Color SummaryRowCell = Color.FromArgb(228, 230, 199);
    public static readonly Color SummaryRowForeColor = Color.White;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(102, 147, 205);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(173, 209, 255);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Defines a grid theme through static read-only colors per cell kind plus constant font settings.
 * Nothing here is computed or mutable.
 */
using System.Drawing;

/// <summary>
/// Represents Office2007Silver class.
/// </summary>
public class Office2007Silver
{
    public static readonly Color RecordFieldCell = Color.FromArgb(240, 243, 248);
    /// <summary>
    /// Same as RecordFieldCell, so alternate rows get no banding. Summary rows pair 113, 117, 120
    /// with White text.
    /// </summary>
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(240, 243, 248);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(210, 212, 216);
    public static readonly Color GroupCaptionCell = Color.FromArgb(159, 158, 162);
    public static readonly Color SummaryRowCell = Color.FromArgb(113, 117, 120);
    public static readonly Color SummaryRowForeColor = Color.White;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(100, 112, 116);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(197, 199, 199);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

/*
 * Gives a full palette of static read-only cell colors and a constant Tahoma 8 font, fixed once
 * the type loads. Only EmptyFieldCell has zero alpha.
 */
using System.Drawing;

/// <summary>
/// Represents None class.
/// </summary>
public class None
{
    /// <summary>
    /// Every value in this class matches Office2007Blue field for field, so either class hands out
    /// the same colors and font.
    /// </summary>
    public static readonly Color RecordFieldCell = Color.FromArgb(232, 239, 255);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(240, 243, 248);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(150, 197, 243);
    public static readonly Color GroupCaptionCell = Color.FromArgb(191, 219, 255);
    public static readonly Color SummaryRowCell = Color.FromArgb(50, 93, 148);
    public static readonly Color SummaryRowForeColor = Color.White;
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(102, 147, 205);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(173, 209, 255);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

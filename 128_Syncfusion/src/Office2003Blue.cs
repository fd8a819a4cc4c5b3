/*
 * Holds one grid theme as static read-only colors keyed by cell kind and a constant Tahoma 8 font.
 * Each FromArgb call here passes three values, so every color except EmptyFieldCell is fully
 * opaque.
 */
using System.Drawing;

/// <summary>
/// Represents Office2003Blue class
/// </summary>
public class Office2003Blue
{
    public static readonly Color RecordFieldCell = Color.FromArgb(232, 239, 255);
    public static readonly Color AlternateRecordFieldCell = Color.FromArgb(213, 234, 255);
    public static readonly Color ColumnHeaderCell = Color.FromArgb(148, 182, 232);
    public static readonly Color GroupCaptionCell = Color.FromArgb(165, 204, 255);
    public static readonly Color SummaryRowCell = Color.FromArgb(49, 101, 190);
    /// <summary>
    /// Only this palette sets summary text to a FromArgb value (225, 232, 245); the other palettes
    /// use Black or White.
    /// </summary>
    public static readonly Color SummaryRowForeColor = Color.FromArgb(225, 232, 245);
    public static readonly Color EmptyFieldCell = Color.Transparent;
    public static readonly Color MainBorderColor = Color.FromArgb(102, 147, 205);
    public static readonly Color ContentCellBorderColor = Color.FromArgb(173, 209, 255);
    public const string FontName = "Tahoma";
    public const int FontSize = 8;
}

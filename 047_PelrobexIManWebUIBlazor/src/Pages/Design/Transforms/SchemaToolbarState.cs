namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
///   Display state for the schema refresh button and changes button.
/// </summary>
public sealed class SchemaToolbarState
{
    /// <summary>
    /// Identifiers of the two toolbar buttons that this state describes.
    /// </summary>
    public const string REFRESH_ID = "SchemaRefresh";
    public const string REVIEW_ID = "SchemaReview";

    /// <summary>Fixed text for the refresh side of the pair. It never changes, unlike the review
    /// side, so it is a constant rather than a computed string like ReviewText.</summary>
    public const string REFRESH_TEXT = "Refresh Schema";
    public const string REFRESH_TOOLTIP = "Detect the source schema and compare it with this definition";

    public const string REVIEW_TEXT = "Schema changes";
    /// <summary>
    /// Review label used when the comparison found no differences.
    /// </summary>
    public const string NO_CHANGES_TEXT = "No schema changes";
    /// <summary>
    /// Review tooltip used before any schema has been detected.
    /// </summary>
    public const string NOT_DETECTED_TOOLTIP = "Refresh to detect the source schema and compare it with this definition.";
    public const string NO_CHANGES_TOOLTIP = "No schema changes detected.";

    /// <summary>Labels the toolbar's two items; refresh is offered until a schema is detected.</summary>
    public SchemaToolbarState(Syncfusion.Blazor.Navigations.ItemModel refreshItem, Syncfusion.Blazor.Navigations.ItemModel reviewItem)
    {
        refreshItem.Text = REFRESH_TEXT;
        refreshItem.TooltipText = REFRESH_TOOLTIP;
        reviewItem.Text = REVIEW_TEXT;
        reviewItem.TooltipText = NOT_DETECTED_TOOLTIP;
        RefreshEnabled = true;
        ReviewText = REVIEW_TEXT;
        ReviewTooltip = NOT_DETECTED_TOOLTIP;
    }

    public bool RefreshEnabled { get; }

    public bool ReviewEnabled { get; }
    public string ReviewText { get; } = string.Empty;
    public string ReviewTooltip { get; } = string.Empty;
    public string BusyText { get; } = string.Empty;
}

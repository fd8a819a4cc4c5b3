/*
 * Shows the schema revisions for review and keeps a decision per revision. Open shows it at once.
 * OpenReviewWhenChangesArrive instead remembers the schema now held and arms a flag, and
 * OnParametersSet then opens the dialog when a different schema object arrives with revisions to
 * prompt for. BuildRenderTree writes nothing while the dialog is hidden, and the static helpers
 * build the row texts and CSS classes from a revision and its decision.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The rest of SchemaReviewDialog (was missing): open and close, the dialog itself and the labels and classes
/// of its rows.
/// </summary>
public partial class SchemaReviewDialog
{
    /// <summary>Opens the dialog with every listed revision at its default decision.</summary>
    public void Open()
    {
        SeedDecisions();
        _showReviewDialog = true;
        // Open is public and may be called from outside this component's own event handlers, so
        // the re-render is requested here.
        StateHasChanged();
    }

    /// <summary>Opens the dialog once the next detected schema arrives with changes.</summary>
    public void OpenReviewWhenChangesArrive()
    {
        // The current schema is remembered so that a re-render carrying the same schema object
        // does not count as an arrival.
        _observedSchema = Entry?.Schema;
        _openReviewOnNextSchema = true;
    }

    protected override void OnParametersSet()
    {
        // Schemas are compared by reference, so any new object counts as an arrival, even one with
        // equal contents.
        if (_openReviewOnNextSchema && Entry?.Schema != null && !ReferenceEquals(Entry.Schema, _observedSchema))
        {
            // The flag is cleared even when no revision needs a prompt, so a later schema opens
            // the dialog only if the flag is armed again.
            _openReviewOnNextSchema = false;
            if (PromptRevisions.Count > 0)
            {
                SeedDecisions();
                _showReviewDialog = true;
            }
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // A hidden dialog renders no markup at all.
        if (!_showReviewDialog)
            return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "schema-review-dialog");
        if (ShowError)
        {
            builder.OpenElement(2, "p");
            builder.AddAttribute(3, "class", "error");
            builder.AddContent(4, Entry.ErrorMessage);
            builder.CloseElement();
        }
        if (IsBusy)
        {
            builder.OpenElement(5, "p");
            builder.AddContent(6, "Working on the schema…");
            builder.CloseElement();
        }
        builder.AddContent(7, BuildReviewContent);
        builder.CloseElement();
    }

    private void ToggleAcknowledged() => _showAcknowledged = !_showAcknowledged;

    private void OnCancelClicked() => _showReviewDialog = false;

    /// <summary>
    /// A null fingerprint is looked up as the empty string, and a revision with no stored decision
    /// counts as Apply.
    /// </summary>
    private SchemaDecision DecisionFor(ReaderSchemaRevisionDto revision)
        => _decisions.TryGetValue(revision.Fingerprint ?? string.Empty, out SchemaDecision decision) ? decision : SchemaDecision.Apply;

    private static string DecisionLabel(SchemaDecision decision) => decision.ToString();

    /// <summary>
    /// For example, Apply gives "schema-prompt-heading schema-apply".
    /// </summary>
    private static string HeadingClass(SchemaDecision decision) => "schema-prompt-heading schema-" + decision.ToString().ToLowerInvariant();

    private static string OptionClass(SchemaDecision decision) => "schema-prompt-option schema-" + decision.ToString().ToLowerInvariant();

    /// <summary>
    /// The option matching the decision chosen for all rows also gets " selected".
    /// </summary>
    private string AllOptionClass(SchemaDecision decision) => OptionClass(decision) + (AllDecision == decision ? " selected" : string.Empty);

    private static string GroupName(ReaderSchemaRevisionDto revision) => "schema-decision-" + revision.Fingerprint;

    /// <summary>
    /// Without a message, the type, record id and field name are joined with spaces; Trim removes
    /// only outer spaces left by empty parts, not inner ones.
    /// </summary>
    private static string Describe(ReaderSchemaRevisionDto revision)
        => !string.IsNullOrWhiteSpace(revision.Message)
            ? revision.Message
            : string.Join(" ", revision.Type, revision.RecordId, revision.FieldName).Trim();

    /// <summary>
    /// For example, an acknowledged destructive revision gives "schema-prompt-row acknowledged
    /// destructive".
    /// </summary>
    private static string ItemClass(ReaderSchemaRevisionDto revision, bool acknowledged)
        => "schema-prompt-row" + (acknowledged ? " acknowledged" : string.Empty) + (revision.Destructive ? " destructive" : string.Empty);

    /// <summary>A destructive revision (a record or field removed) is marked.</summary>
    private static string Marker(ReaderSchemaRevisionDto revision) => revision.Destructive ? "!" : string.Empty;

    /// <summary>A long description is split so that its end stays visible: the head is cut, the tail kept.</summary>
    private static string DescriptionHead(string description)
        => description.Length <= DESCRIPTION_SPLIT_LENGTH ? description : description[..^DESCRIPTION_TAIL_LENGTH];

    /// <summary>
    /// A short description has an empty tail; a longer one keeps its last DESCRIPTION_TAIL_LENGTH
    /// characters here, so head plus tail rebuild it.
    /// </summary>
    private static string DescriptionTail(string description)
        => description.Length <= DESCRIPTION_SPLIT_LENGTH ? string.Empty : description[^DESCRIPTION_TAIL_LENGTH..];
}

/*
 * Keeps one decision per revision fingerprint. SeedDecisions fills it with Apply for revisions
 * that still prompt and Acknowledge for ones already acknowledged. BuildReviewContent draws the
 * grid directly with a RenderTreeBuilder. Its radio buttons write straight into the decision map,
 * and the All row is recomputed on each render from the visible rows. OnOkClicked turns every
 * decision into the three fingerprint lists and the Force flag of a SchemaApplyRequest, closes the
 * dialog, and then raises ApplyRequested.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Store.ReaderSchemaUseCase;
using Pelrobex.JobDefinition.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
///   The toolbar's Schema changes dialog. Each listed revision gets three mutually exclusive choices --
///   Apply, Skip and Acknowledge. The All row decides every listed row at once. Already-acknowledged
///   revisions can be shown greyed out below the others.
///
///   OK posts the whole decision set in one go through <see cref="ApplyRequested"/>. Cancel changes nothing.
/// </summary>

public partial class SchemaReviewDialog : ComponentBase
{
    /// <summary>
    /// The order of this array sets the column order: Apply, Acknowledge, Skip. The headings, the
    /// All row and every revision row loop over it, which keeps the columns lined up.
    /// </summary>
    private static readonly SchemaDecision[] DECISIONS =
        [SchemaDecision.Apply, SchemaDecision.Acknowledge, SchemaDecision.Skip];

    private const int DESCRIPTION_SPLIT_LENGTH = 60;

    private const int DESCRIPTION_TAIL_LENGTH = 32;

    /// <summary>One decision per revision fingerprint.</summary>
    private readonly Dictionary<string, SchemaDecision> _decisions = new(StringComparer.OrdinalIgnoreCase);

    private ReaderSchemaDto? _observedSchema;
    private bool _showAcknowledged;

    private bool _showReviewDialog;

    private bool _openReviewOnNextSchema;

    [Parameter] public ReaderSchemaEntry Entry { get; set; } = default!;
    [Parameter] public bool Enabled { get; set; }
    [Parameter] public EventCallback<SchemaApplyRequest> ApplyRequested { get; set; }

    private bool IsBusy => Entry.Operation is ReaderSchemaOperation.Detecting
                                        or ReaderSchemaOperation.Applying;

    private bool ShowError => !string.IsNullOrWhiteSpace(Entry.ErrorMessage);

    /// <summary>
    /// A null Schema gives a new empty list on each access, so HasRows is false and the dialog
    /// shows its empty message instead of the grid.
    /// </summary>
    private List<ReaderSchemaRevisionDto> PromptRevisions => Entry.Schema?.Revisions ?? [];
    private List<ReaderSchemaRevisionDto> AcknowledgedRevisions => Entry.Schema?.AcknowledgedRevisions ?? [];
    private bool HasRows => PromptRevisions.Count > 0 || AcknowledgedRevisions.Count > 0;

    /// <summary>
    /// Acknowledged revisions are added after the prompting ones, which is why they appear below
    /// them when shown.
    /// </summary>
    private IEnumerable<ReaderSchemaRevisionDto> VisibleRevisions
        => _showAcknowledged ? PromptRevisions.Concat(AcknowledgedRevisions) : PromptRevisions;

    /// <summary>
    ///   The All row's setting: the single choice every listed row shares, or null when the rows differ.
    /// </summary>
    private SchemaDecision? AllDecision
    {
        get
        {
            // With no visible rows the result is null, so none of the All radios is checked.
            if (!VisibleRevisions.Any())
                return null;

            // Every visible row is compared with the first. For example, Apply, Apply, Skip gives
            // null, while three rows all set to Apply give Apply.
            SchemaDecision first = DecisionFor(VisibleRevisions.First());
            return VisibleRevisions.All(revision => DecisionFor(revision) == first) ? first : null;
        }
    }

    private void SeedDecisions()
    {
        // Clearing first drops any earlier choices. If a fingerprint is in both lists, the second
        // loop overwrites it, so it ends up as Acknowledge.
        _decisions.Clear();

        foreach (ReaderSchemaRevisionDto revision in PromptRevisions)
            _decisions[revision.Fingerprint] = SchemaDecision.Apply;
        foreach (ReaderSchemaRevisionDto revision in AcknowledgedRevisions)
            _decisions[revision.Fingerprint] = SchemaDecision.Acknowledge;
    }

    /// <summary>
    /// Only visible rows change. Hidden acknowledged rows keep their decisions, and OnOkClicked
    /// still posts them.
    /// </summary>
    private void DecideAllVisible(SchemaDecision decision)
    {
        foreach (ReaderSchemaRevisionDto revision in VisibleRevisions)
            _decisions[revision.Fingerprint] = decision;
    }

    /// <summary>
    ///   Builds the dialog body: the headings and All row, one row per listed revision, and the
    ///   OK / Cancel footer.
    /// </summary>
    private void BuildReviewContent(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed constants and are reused on every loop pass, so the render
        // tree diff can match elements by their source position.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "schema-prompt-content");

        // With no rows the list is replaced by the empty message, and the OK button below is
        // disabled through the same HasRows check.
        if (HasRows)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "schema-prompt-list");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "schema-prompt-head");

            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "schema-prompt-row schema-prompt-headings");

            builder.OpenElement(8, "span");
            builder.AddAttribute(9, "class", "schema-prompt-lead");
            // The show/hide toggle appears only when at least one acknowledged revision exists;
            // its label shows the current count.
            if (AcknowledgedRevisions.Count > 0)
            {
                builder.OpenElement(10, "button");
                builder.AddAttribute(11, "type", "button");
                builder.AddAttribute(12, "class", "schema-prompt-link schema-prompt-acked-toggle");
                builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, ToggleAcknowledged));
                builder.AddContent(14, $"{(_showAcknowledged ? "Hide" : "Show")} acknowledged ({AcknowledgedRevisions.Count})");
                builder.CloseElement();
            }
            builder.CloseElement();

            foreach (SchemaDecision option in DECISIONS)
            {
                builder.OpenElement(15, "span");
                builder.AddAttribute(16, "class", HeadingClass(option));
                builder.AddContent(17, DecisionLabel(option));
                builder.CloseElement();
            }

            builder.OpenElement(18, "span");
            builder.AddAttribute(19, "class", "schema-prompt-help");
            builder.OpenComponent<HelpTip>(20);
            builder.AddComponentParameter(21, "Text", "Every difference between the source and this definition is listed. Apply updates the definition with that change. Skip leaves it alone and it prompts again on the next refresh. Acknowledge stops it prompting without applying it. Already-acknowledged changes are listed greyed and can be switched back to Apply or Skip. The All row decides every listed change at once. OK posts the whole decision; Cancel changes nothing.");
            builder.CloseComponent();
            builder.CloseElement();

            builder.CloseElement();

            builder.OpenElement(22, "div");
            builder.AddAttribute(23, "class", "schema-prompt-row schema-prompt-all");
            builder.AddMarkupContent(24, "<span class=\"schema-prompt-lead schema-prompt-all-label\">All</span>");
            foreach (SchemaDecision option in DECISIONS)
            {
                builder.OpenElement(25, "span");
                builder.AddAttribute(26, "class", "schema-prompt-cell");
                builder.OpenElement(27, "input");
                builder.AddAttribute(28, "type", "radio");
                // All of the All row's radios share one name, so the browser treats them as a
                // single group, separate from each revision's group.
                builder.AddAttribute(29, "name", "schema-decision-all");
                builder.AddAttribute(30, "class", AllOptionClass(option));
                builder.AddAttribute(31, "title", DecisionLabel(option));
                builder.AddAttribute(32, "aria-label", "All " + DecisionLabel(option));
                // A null AllDecision matches no option, so mixed rows leave the All row with
                // nothing checked.
                builder.AddAttribute(33, "checked", option == AllDecision);
                builder.AddAttribute(34, "disabled", !Enabled);
                // The foreach variable is fresh on each pass, so each lambda captures its own
                // option and sets that decision on every visible row.
                builder.AddAttribute(35, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => DecideAllVisible(option)));
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();

            foreach (ReaderSchemaRevisionDto revision in VisibleRevisions)
            {
                // A row is marked acknowledged by its presence in the acknowledged list, and
                // ItemClass then styles it differently.
                bool acknowledged = AcknowledgedRevisions.Contains(revision);
                SchemaDecision decision = DecisionFor(revision);
                // Each revision's radios share this group name, so choosing one option in a row
                // unchecks the others in that row only.
                string groupName = GroupName(revision);
                string description = Describe(revision);

                builder.OpenElement(36, "div");
                builder.AddAttribute(37, "class", ItemClass(revision, acknowledged));

                builder.OpenElement(38, "span");
                builder.AddAttribute(39, "class", "schema-prompt-lead");

                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", "schema-prompt-marker");
                builder.AddContent(42, Marker(revision));
                builder.CloseElement();

                builder.OpenElement(43, "span");
                builder.AddAttribute(44, "class", "schema-prompt-text");
                builder.AddAttribute(45, "title", description);

                builder.OpenElement(46, "span");
                builder.AddAttribute(47, "class", "schema-prompt-text-head");
                builder.AddContent(48, DescriptionHead(description));
                builder.CloseElement();

                builder.OpenElement(49, "span");
                builder.AddAttribute(50, "class", "schema-prompt-text-tail");
                builder.AddContent(51, DescriptionTail(description));
                builder.CloseElement();

                builder.CloseElement();

                // Destructive revisions carry a FORCE badge. Applying any of them sets Force on
                // the posted request.
                if (revision.Destructive)
                    builder.AddMarkupContent(52, "<span class=\"schema-prompt-force\">FORCE</span>");

                builder.CloseElement();

                foreach (SchemaDecision option in DECISIONS)
                {
                    builder.OpenElement(53, "span");
                    builder.AddAttribute(54, "class", "schema-prompt-cell");
                    builder.OpenElement(55, "input");
                    builder.AddAttribute(56, "type", "radio");
                    builder.AddAttribute(57, "name", groupName);
                    builder.AddAttribute(58, "class", OptionClass(option));
                    builder.AddAttribute(59, "title", DecisionLabel(option));
                    builder.AddAttribute(60, "aria-label", DecisionLabel(option) + ": " + description);
                    builder.AddAttribute(61, "checked", option == decision);
                    builder.AddAttribute(62, "disabled", !Enabled);
                    // The choice is written directly into the map; the event callback re-renders
                    // the component, so AllDecision is recomputed afterwards.
                    builder.AddAttribute(63, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => _decisions[revision.Fingerprint] = option));
                    builder.CloseElement();
                    builder.CloseElement();
                }

                builder.CloseElement();
            }

            builder.CloseElement();
        }
        else
        {
            builder.AddMarkupContent(64, "<div class=\"schema-prompt-empty\">No schema changes detected.</div>");
        }

        builder.OpenElement(65, "div");
        builder.AddAttribute(66, "class", "schema-prompt-footer");

        builder.OpenElement(67, "button");
        builder.AddAttribute(68, "type", "button");
        builder.AddAttribute(69, "class", "button schema-prompt-apply");
        // OK is disabled when the dialog is not enabled or there are no rows, while Cancel is
        // never disabled.
        builder.AddAttribute(70, "disabled", !Enabled || !HasRows);
        builder.AddAttribute(71, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnOkClicked));
        builder.AddContent(72, "OK");
        builder.CloseElement();

        builder.OpenElement(73, "button");
        builder.AddAttribute(74, "type", "button");
        builder.AddAttribute(75, "class", "button schema-prompt-cancel");
        builder.AddAttribute(76, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancelClicked));
        builder.AddContent(77, "Cancel");
        builder.CloseElement();

        builder.CloseElement();

        builder.CloseElement();
    }

    private async Task OnOkClicked()
    {
        SchemaApplyRequest request = new SchemaApplyRequest();

        // Loops over every revision, not only the visible ones, so hidden acknowledged revisions
        // are still posted with their decision.
        foreach (ReaderSchemaRevisionDto revision in PromptRevisions.Concat(AcknowledgedRevisions))
        {
            switch (DecisionFor(revision))
            {
                case SchemaDecision.Apply:
                    request.AcceptedFingerprints.Add(revision.Fingerprint);
                    // One destructive accepted revision is enough to make Force true. For example,
                    // if two revisions are applied and one is destructive, Force becomes true.
                    request.Force |= revision.Destructive;
                    break;
                case SchemaDecision.Acknowledge:
                    request.AcknowledgedFingerprints.Add(revision.Fingerprint);
                    break;
                // Skip, and any other value, lands here, so the revision stays pending.
                default:
                    request.PendingFingerprints.Add(revision.Fingerprint);
                    break;
            }
        }

        // The dialog is closed before the parent's callback is awaited.
        _showReviewDialog = false;
        await ApplyRequested.InvokeAsync(request);
    }
}

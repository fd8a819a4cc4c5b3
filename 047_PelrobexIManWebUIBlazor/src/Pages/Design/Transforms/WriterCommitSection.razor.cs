using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.IManWebUI.Blazor.Shared;
using System;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The writer Commit section — commit dropdowns plus the writer's commit option editors.
/// </summary>
public partial class WriterCommitSection
{
    /// <summary>
    /// Shown when the owner passes no Description of its own.
    /// </summary>
    private const string DEFAULT_DESCRIPTION = "Generate File Per Transaction";
    /// <summary>
    /// Paired with the default description; an owner that changes one may need to change the other.
    /// </summary>
    private const string DEFAULT_HELP = "Set to (none) to generate a file for the entire dataset.";

    /// <summary>The writer's <c>Commit</c> config — the action/apply-at lists.</summary>
    [Parameter]
    public WriterCommitDto? Commit { get; set; }

    /// <summary>
    /// The commit option dictionary; writes back through <see cref="OptionsChanged"/>.
    /// </summary>
    [Parameter]
    public Dictionary<string, string> Options { get; set; } = new Dictionary<string, string>();

    /// <summary>Whether commit configuration editing is allowed.</summary>
    [Parameter]
    public bool Enabled { get; set; } = false;

    /// <summary>Whether to preselect CommitNoData.</summary>
    [Parameter]
    public bool CommitNoDataDefault { get; set; } = false;

    /// <summary>The one-line description under the heading.</summary>
    [Parameter]
    public string Description { get; set; } = DEFAULT_DESCRIPTION;

    /// <summary>The help text above the commit dropdown.</summary>
    [Parameter]
    public string Help { get; set; } = DEFAULT_HELP;

    /// <summary>Binding for <see cref="Options"/>.</summary>
    [Parameter]
    public EventCallback<Dictionary<string, string>> OptionsChanged { get; set; }

    /// <summary>
    /// A null Commit counts as unsupported, since only a true comparison passes.
    /// </summary>
    private bool SupportsCommitNoData => this.Commit?.SupportsCommitNoData == true;

    /// <summary>
    /// Same rule as above: a null Commit means CommittableTransaction is not offered.
    /// </summary>
    private bool SupportsCommittableTransaction => this.Commit?.SupportsCommittableTransaction == true;
}

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.IManWebUI.Blazor.Components;
using Pelrobex.IManWebUI.Blazor.Shared;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Design.Transforms;

/// <summary>
/// The writer Target section — the writer's target controller, whose type is editable and
/// writes back through <see cref="ControllerTypeChanged"/>.
/// </summary>
public partial class WriterTargetSection
{
    /// <summary>The owning section's transform hash.</summary>
    [Parameter]
    public string TransformHash { get; set; } = string.Empty;

    /// <summary>The writer's <c>Controller</c> config; type changes write back through
    /// <see cref="ControllerTypeChanged"/>.</summary>
    [Parameter]
    public IOControllerDto? Controller { get; set; }

    /// <summary>Whether the target controller may be changed.</summary>
    [Parameter]
    public bool Enabled { get; set; } = false;

    /// <summary>Adjust headings for Text/Binary write target modes.</summary>
    [Parameter]
    public bool IsBinary { get; set; } = false;

    /// <summary>Whether the encoding method is displayed.</summary>
    [Parameter]
    public bool DisplayEncodingMethod { get; set; } = false;

    /// <summary>Gate the advanced http rows.</summary>
    [Parameter]
    public bool ShowAdvancedHttp { get; set; } = false;

    /// <summary>Whether the content-type property is offered.</summary>
    [Parameter]
    public bool ShowContentType { get; set; } = false;

    /// <summary>The design's hierarchy records.</summary>
    [Parameter]
    public List<MergeFieldRecord>? Records { get; set; }

    /// <summary>The hierarchy root's id.</summary>
    [Parameter]
    public string TopRecordId { get; set; } = string.Empty;

    /// <summary>Binding for the target dropdown.</summary>
    [Parameter]
    public EventCallback<int> ControllerTypeChanged { get; set; }

    /// <summary>Binding for the controller property edits.</summary>
    [Parameter]
    public EventCallback<Dictionary<string, string>> PropertiesChanged { get; set; }
}

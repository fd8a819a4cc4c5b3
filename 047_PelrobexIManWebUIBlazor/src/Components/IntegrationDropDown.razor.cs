/*
 * Exposes the parameters for a dropdown of integration items that is bound to a string value, with
 * two-way binding through Value, ValueChanged and ValueExpression. When no ID is given, the
 * element id falls back to a generated one.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// A dropdown that lists Integrations.
/// </summary>
public partial class IntegrationDropDown : ComponentBase
{
    [Parameter]
    public string ID { get; set; }
    [Parameter]
    public string Value { get; set; }
    [Parameter]
    public EventCallback<string> ValueChanged { get; set; }
    [Parameter]
    public Expression<Func<string>> ValueExpression { get; set; }
    [Parameter]
    public EventCallback<ChangeEventArgs<string, IntegrationEssenceDto>> OnChange { get; set; }
    [Parameter]
    public string Placeholder { get; set; }
    [Parameter]
    public bool AllowFiltering { get; set; }
    [Parameter]
    public FilterType FilterType { get; set; }
    [Parameter]
    public bool ShowClearButton { get; set; }
    [Parameter]
    public bool Enabled { get; set; }

    private readonly string _generatedId = $"IntegrationDropDown_{Guid.NewGuid():N}";

    /// <summary>
    /// A null or empty ID both fall back to the generated id. That id is created once per instance,
    /// so it stays the same across renders.
    /// </summary>
    private string EffectiveId => string.IsNullOrEmpty(ID) ? _generatedId : ID;
}

/*
 * Renders one labelled text box for each parameter parsed from an input string, and re-parses only
 * after typing pauses. OnInputHandler stores the latest text, cancels any pending wait and starts
 * a new 500 ms delay. Only a delay that finishes uncancelled runs UpdateParameters, which
 * tokenizes the stored text into ExpandoParameters and requests a re-render. BuildRenderTree binds
 * each text box to its parameter's Value, so edits are written straight into the parsed objects.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Pelrobex.IManWebUI.Blazor.Utils;
using Syncfusion.Blazor.Inputs;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class FunctionParameter : ComponentBase
{
    private string _currentInput;

    /// <summary>
    /// Replaced on every input event; cancelling the old source abandons the delay that was waiting
    /// on it.
    /// </summary>
    private CancellationTokenSource _cancellation = new();

    private SfTextBox InputTbBox;

    [Parameter]
    public string FunctionCode { get; set; }

    public List<ExpandoParameter> ExpandoParameters { get; set; }

    private async Task OnInputHandler(Syncfusion.Blazor.Inputs.InputEventArgs args)
    {
        _currentInput = args.Value;
        this._cancellation.Cancel();
        this._cancellation = new CancellationTokenSource();
        // If a, b and c are typed less than 500 ms apart, the first two delays are cancelled, and
        // only the delay started after c reaches UpdateParameters, which parses the text that
        // includes c.
        await Task.Delay(500, this._cancellation.Token).ContinueWith<Task>(UpdateParameters, this._cancellation.Token);
    }

    private Task UpdateParameters(Task obj)
    {
        try
        {
            ExpandoParameters = ExpandoStringParser.TokenizeExpandoString(_currentInput);
            // A null parse result becomes an empty list, so the render loop has nothing to draw
            // instead of a null to iterate.
            if (ExpandoParameters == null)
            {
                ExpandoParameters = new List<ExpandoParameter>();
            }
            StateHasChanged();
        }
        catch (Exception)
        {
        }
        
        return obj;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        foreach (var expandoParameter in ExpandoParameters)
        {
            builder.OpenElement(0, "div");
            builder.OpenComponent<SfTextBox>(1);
            builder.AddComponentParameter(2, "FloatLabelType", FloatLabelType.Auto);
            builder.AddComponentParameter(3, "Placeholder", $"Parameter - {expandoParameter.Name}");
            builder.AddComponentParameter(4, "Value", expandoParameter.Value);
            // The new value is written into the ExpandoParameter object itself rather than into a
            // copy held by this component.
            builder.AddComponentParameter(5, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (Action<string>)(value => { expandoParameter.Value = value; })));
            builder.AddComponentParameter(6, "ValueExpression", (Expression<Func<string>>)(() => expandoParameter.Value));
            builder.CloseComponent();
            builder.CloseElement();
        }
    }
}

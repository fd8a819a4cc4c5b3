using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class CancellableEditForm : ComponentBase
{
    private readonly Func<Task> _handleSubmitDelegate;
    private EditContext _editContext;
    private bool _hasSetEditContextExplicitly;

    [Parameter(CaptureUnmatchedValues = true)]
    public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

    /// <summary>
    /// Supplies the edit context explicitly. If using this parameter, do not
    /// also supply <see cref="Model"/>, since the model value will be taken
    /// from the <see cref="EditContext.Model"/> property.
    /// </summary>
    [Parameter] public EditContext EditContext { get; set; }

    /// <summary>
    /// Supplies the model object for which the form is generating inputs. If
    /// using this parameter, do not also supply a value for
    /// <see cref="EditContext"/>.
    /// </summary>
    [Parameter] public object Model { get; set; }

    /// <summary>
    /// Specifies the content to be rendered inside this form.
    /// </summary>
    [Parameter] public RenderFragment<EditContext> ChildContent { get; set; }

    /// <summary>
    /// A callback that will be invoked when the form is submitted.
    /// When supplied, no validation is run and neither <see cref="OnValidSubmit"/>
    /// nor <see cref="OnInvalidSubmit"/> is invoked.
    /// </summary>
    [Parameter] public EventCallback<EditContext> OnSubmit { get; set; }

    /// <summary>
    /// A callback that will be invoked when the form is submitted and the <see cref="EditContext"/> is determined to be valid.
    /// </summary>
    /// <remarks>
    /// <para>If you have added a value for <see cref="OnSubmit"/>, this callback is not invoked.</para>
    /// </remarks>
    [Parameter] public EventCallback<EditContext> OnValidSubmit { get; set; }

    /// <summary>
    /// A callback that will be invoked when the form is submitted and the <see cref="EditContext"/> is determined to be invalid.
    /// </summary>
    [Parameter] public EventCallback<EditContext> OnInvalidSubmit { get; set; }

    /// <summary>
    /// A supplied OnSubmit replaces validation completely; the valid and invalid callbacks run only
    /// without it.
    /// </summary>
    private async Task HandleSubmitAsync()
    {
        if (OnSubmit.HasDelegate)
        {
            await OnSubmit.InvokeAsync(_editContext);
        }
        else
        {
            // Validate runs every handler attached to the context, and its result decides which of
            // the two callbacks runs.
            var isValid = _editContext.Validate(); // This will run <DataAnnotationsValidator /> and any other validation handlers

            // With no handler for the outcome, validation still runs and marks the fields, but no
            // callback runs.
            if (isValid && OnValidSubmit.HasDelegate)
            {
                await OnValidSubmit.InvokeAsync(_editContext);
            }

            if (!isValid && OnInvalidSubmit.HasDelegate)
            {
                await OnInvalidSubmit.InvokeAsync(_editContext);
            }
        }
    }
}

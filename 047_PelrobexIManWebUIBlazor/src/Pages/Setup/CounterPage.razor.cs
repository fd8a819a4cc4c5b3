/*
 * Code-behind for a counters grid page. It hooks into grid actions so that, before a save, each
 * null text field of the edited counter becomes an empty string, and it reports exceptions through
 * OnError.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.Counters;
using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class CounterPage : ComponentBase
    {

        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        [Parameter]
        public string pageRoute { get; set; }

        [Parameter]
        public EventCallback<Exception> OnError { get; set; }

        private SfGrid<CounterDto> Grid { get; set; } = new();
        private CounterEditForm CurrentEditForm { get; set; } = new();

        /// <summary>
        /// With RestoreFocus false, the edit dialog does not return focus to the previously focused
        /// element when it closes.
        /// </summary>
        protected DialogSettings EditDialogSettings { get; } = new DialogSettings
        {
            RestoreFocus = false
        };

        public void HandleActionBegin(ActionEventArgs<CounterDto> args)
        {
            try
            {
                if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
                {
                    var data = args.Data;
                    if (data != null)
                    {
                        // Only these five string fields are normalised, in ActionBegin, so the
                        // saved data never carries null for them. Non-null values, including
                        // whitespace, pass through unchanged.
                        data.CounterId = data.CounterId ?? string.Empty;
                        data.Description = data.Description ?? string.Empty;
                        data.Prefix = data.Prefix ?? string.Empty;
                        data.Suffix = data.Suffix ?? string.Empty;
                        data.EvaluateFormula = data.EvaluateFormula ?? string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                // OnError is raised on the renderer's context and the returned task is discarded,
                // so the handler returns without waiting for the parent.
                _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
            }
        }
    }
}

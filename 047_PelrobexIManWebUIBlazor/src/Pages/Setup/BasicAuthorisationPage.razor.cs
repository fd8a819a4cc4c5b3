/*
 * Code-behind for a grid page of basic-auth records whose edit and failure events are forwarded to
 * the parent through OnError. Before an edit opens, HandleActionBegin swaps null text fields on
 * the row for empty strings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.Data.Model.Core;
using Pelrobex.Data.Model.BasicAuth;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Model.Core;
using Pelrobex.Utils.JSObjects;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using System;
using Pelrobex.IManWebUI.Blazor.Components;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	public partial class BasicAuthorisationPage : ComponentBase
	{
        [Inject]
        protected NavigationManager NavigationManager { get; set; }
		[Parameter] public string pageRoute { get; set; }
		[Parameter] public EventCallback<Exception> OnError { get; set; }
		private SfGrid<BasicAuthDto> Grid { get; set; }
		private BasicAuthorisationEditForm CurrentEditForm { get; set; }

		protected DialogSettings EditDialogSettings { get; }

        /// <summary>
        /// Acts only on BeginEdit. Every other grid action passes through unchanged.
        /// </summary>
        public void HandleActionBegin(ActionEventArgs<BasicAuthDto> args)
        {
            try
			{
                // turn null database tick values to an string.empty so they only appear on Save
                if (args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit)
				{
					var basicAuth = args.Data;
					if(basicAuth != null)
					{
						// The ?? keeps existing values, so only null fields are replaced.
						basicAuth.BasicAuthId = basicAuth.BasicAuthId ?? string.Empty;
						basicAuth.Description = basicAuth.Description ?? string.Empty;
						basicAuth.TestUrl = basicAuth.TestUrl ?? string.Empty;
					}
				}
			}
			catch (Exception ex)
			{
                // InvokeAsync runs the callback on the component's dispatcher. This method is
                // synchronous, so the returned task is not awaited.
                InvokeAsync(async () => await OnError.InvokeAsync(ex));
			}
        }

        public void HandleActionFailure(FailureEventArgs args)
        {
            // Grid failures reach the same OnError callback as exceptions from HandleActionBegin.
            InvokeAsync(async () => await OnError.InvokeAsync(args.Error));
        }
    }
}

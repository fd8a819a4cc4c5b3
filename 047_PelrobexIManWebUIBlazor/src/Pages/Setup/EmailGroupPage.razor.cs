/*
 * Code-behind for the email group setup page, which lists groups in a Syncfusion grid and edits
 * them in a dialog holding an EmailGroupEditForm. Before the grid saves a row, HandleActionBegin
 * replaces each null string field of the row with an empty string. Other request types, and a save
 * with no row data, pass through unchanged.
 */
using System;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.Grids;
using Pelrobex.Data.Model.EmailGrp;

        namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class EmailGroupPage
	{
        [Inject]
        private EmailGroupDataManager DataManager { get; set; }
        
        [Inject]
        protected NavigationManager NavigationManager { get; set; }

        [Parameter]
        public string pageRoute { get; set; }
        
        [Parameter]
        public EventCallback<Exception> OnError { get; set; }
        
        private SfGrid<SimpleEmailGroupDto> EmailGroupsGrid { get; set; }
        private EmailGroupEditForm CurrentEditForm { get; set; }
        private DialogSettings EditDialogSettings = new DialogSettings() { Width = "auto" };

		public void HandleActionBegin(ActionEventArgs<SimpleEmailGroupDto> args)
		{
			try
			{
				if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
				{
					var dto = args.Data;
					if (dto != null)
					{
						dto.Id = dto.Id ?? string.Empty;
						dto.Description = dto.Description ?? string.Empty;
						dto.SmtpServerId = dto.SmtpServerId ?? string.Empty;
						dto.FromAddress = dto.FromAddress ?? string.Empty;
						dto.ToAddress = dto.ToAddress ?? string.Empty;
						dto.CCAddress = dto.CCAddress ?? string.Empty;
						dto.BCCAddress = dto.BCCAddress ?? string.Empty;
					}
				}
			}
			catch (Exception ex)
			{
				// The error goes to the holder's OnError callback on the renderer's dispatcher.
				// The returned task is discarded, so this handler returns without waiting for the
				// holder to finish.
				_ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
			}
		}
    }
}

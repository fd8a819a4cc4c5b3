/*
 * Code-behind for a page whose Syncfusion grid lists SmtpEssenceDto rows and edits them in a
 * dialog. Grid events reach two handlers: HandleActionBegin prepares a row that is being added,
 * and OnActionFailure reports grid failures. Both hand errors to the parent component through the
 * OnError callback.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation;
using Pelrobex.Resources;
using Syncfusion.Blazor.Grids;
using ActionCompleteEventArgs = Syncfusion.Blazor.Grids.ActionCompleteEventArgs<Pelrobex.Data.Model.Smtp.SmtpEssenceDto>;
using FailureEventArgs = Syncfusion.Blazor.Grids.FailureEventArgs;


namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class SmtpServePage : ComponentBase
{
    [Inject]
    protected NavigationManager? NavigationManager { get; set; }
    [Parameter]
    public string? pageRoute { get; set; }
    [Parameter]
    public EventCallback<Exception> OnError { get; set; }
    private SfGrid<SmtpEssenceDto> Grid { get; set; } = null!;
    private SmtpServerEditForm CurrentEditForm { get; set; } = null!;
    protected DialogSettings EditDialogSettings { get; } = new()
    {
        Width = "1100px",
        MinHeight = "780px",
        EnableResize = false,
        ShowCloseIcon = true
    };


    /// <summary>
    /// Runs before grid actions, but only Add requests are touched; edits, deletes and other
    /// request types pass through unchanged, and a null args.Data on Add is left alone.
    /// </summary>
    public void HandleActionBegin(ActionEventArgs<SmtpEssenceDto> args)
    {
        try
        {
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Add)
            {
                SmtpEssenceDto? newSmtp = args.Data;
                if (newSmtp != null)
                {
                    // Initialize empty strings for text fields so typing has no nulls.
                    newSmtp.EmailId = newSmtp.EmailId ?? String.Empty;
                    newSmtp.Description = newSmtp.Description ?? String.Empty;
                    newSmtp.Host = newSmtp.Host ?? String.Empty;
                    newSmtp.UserName = newSmtp.UserName ?? String.Empty;
                    newSmtp.Password = newSmtp.Password ?? String.Empty;
                    newSmtp.ClientId = newSmtp.ClientId ?? String.Empty;
                    newSmtp.AzureTenantId = newSmtp.AzureTenantId ?? String.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            // The callback is scheduled through InvokeAsync and the returned task is not awaited,
            // so the handler returns before the parent's OnError has finished.
            InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }

    private void OnActionFailure(FailureEventArgs args)
    {
        try
        {
            // Passes the grid's own failure to the parent; as in HandleActionBegin, the task is
            // not awaited.
            InvokeAsync(async () => await OnError.InvokeAsync(args.Error));
        }
        catch (Exception ex)
        {
            // Only an exception thrown synchronously while the callback is scheduled reaches this
            // point; it is rethrown with the message "Smtp" and the original as inner exception.
            throw new Exception("Smtp", ex);
        }
    }
}

/*
 * Tidies FTP records before the Syncfusion grid saves them: on a save request, each nullable text
 * field of the edited FtpDto changes from null to an empty string. Any exception raised in that
 * step goes to the OnError callback that the hosting page supplies, so it does not escape the grid
 * event.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Ftp;
using Syncfusion.Blazor.Grids;
using System;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FTPPage : ComponentBase
{
    [Inject]
    protected NavigationManager NavigationManager { get; set; }

    //This is specified when the component is invoked and passed in from outside
    [Parameter] public string pageRoute { get; set; }

    [Parameter] public EventCallback<Exception> OnError { get; set; }


    private SfGrid<FtpDto> Grid { get; set; }
    private FTPEditForm CurrentEditForm { get; set; }
    protected DialogSettings EditDialogSettings { get; } = new() { Width = "1000px"};


    public void HandleActionBegin(ActionEventArgs<FtpDto> args)
    {
        try
        {
            // Any other request type passes through untouched, and a save with no data is also
            // left alone.
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var item = args.Data;
                if (item != null)
                {
                    item.FTPId = item.FTPId ?? string.Empty;
                    item.Description = item.Description ?? string.Empty;
                    item.Address = item.Address ?? string.Empty;
                    item.UserName = item.UserName ?? string.Empty;
                    item.Password = item.Password ?? string.Empty;
                    item.SSHPrivateKey = item.SSHPrivateKey ?? string.Empty;
                    item.SSHKeyPassword = item.SSHKeyPassword ?? string.Empty;
                }
            }
        }
        catch (Exception ex)
        {
            // The callback runs through the renderer's dispatcher and is not awaited, so this
            // synchronous handler returns at once.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
}

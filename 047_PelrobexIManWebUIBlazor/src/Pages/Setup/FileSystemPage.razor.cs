/*
 * Hosts a grid of file-system records whose edit dialog uses FileSystemEditForm. On save,
 * HandleActionBegin patches the row before the grid commits it, and it passes any errors to the
 * parent through OnError.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using Pelrobex.IManWebUI.Blazor;
using Pelrobex.Data.Model.FileSystem;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.IManWebUI.Blazor.Model;
using System;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class FileSystemPage : ComponentBase
{

    [Inject]
    protected NavigationManager NavigationManager
    {
        get;
        set;
    }

    [Parameter]
    public string pageRoute
    {
        get;
        set;
    }


    [Parameter]
    public EventCallback<Exception> OnError
    {
        get;
        set;
    }

    private SfGrid<FileSystemDto> Grid
    {
        get;
        set;
    }

    private FileSystemEditForm CurrentEditForm
    {
        get;
        set;
    }
    protected DialogSettings EditDialogSettings { get; } = new DialogSettings
    {
        MinHeight = "600px"
    };

    /// <summary>
    /// On Save only, a null Id or Description becomes "", and Config is replaced by the open form's
    /// serialized settings, so edits made in the form's fields reach the saved row.
    /// </summary>
    public void HandleActionBegin(ActionEventArgs<FileSystemDto> args)
    {
        try
        {
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                var entity = args.Data;

                if (entity != null)
                {
                    entity.Id ??= "";
                    entity.Description ??= "";

                    if (CurrentEditForm != null)
                    {
                        entity.Config = CurrentEditForm.SerializeConfig();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The callback is queued through InvokeAsync and not awaited, since this handler
            // returns void.
            InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
}

/*
 * Handles grid action events for a user-management page. When a row enters edit mode it rotates a
 * component key. On save it replaces null user fields with empty values and, for a row without an
 * Id, shows a "user created" notice that a background delay hides five seconds later. Any
 * exception raised while handling an action goes to the parent through OnError.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Fluxor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.Extensions.Configuration;
using Microsoft.JSInterop;
using Pelrobex.Authorization;
using Pelrobex.Authorization.Data.Models;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.Connectors;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.InternalServices.OAuthBff.Model;
using Pelrobex.InternalServices.OAuthBff.Model.Response;
using Pelrobex.IManWebUI.Blazor.CustomComponents;
using Pelrobex.IManWebUI.Blazor.EmbeddedResources;
using Pelrobex.IManWebUI.Blazor.Extensions;
using Pelrobex.IManWebUI.Blazor.Services.Authorization;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.StoreAction;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.FileManager;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Inputs;
using Syncfusion.Blazor.Lists;
using Syncfusion.Blazor.Popups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

/// <summary>
/// Page for managing users with grid display, add, edit and delete capabilities
/// </summary>
public partial class UserMaintenancePage : ComponentBase
{
    [Inject] protected NavigationManager NavigationManager { get; set; } = default!;

    [Parameter] public String? pageRoute { get; set; }
    
    /// <summary>
    /// Receives any exception caught in HandleActionBegin.
    /// </summary>
    [Parameter] public EventCallback<Exception> OnError { get; set; }

    private SfGrid<UserDetailsViewModel>? UsersGrid { get; set; }

    /// <summary>
    /// Stays null until the first BeginEdit; every BeginEdit then replaces it with a new GUID
    /// string, so two edits never share a key.
    /// </summary>
    private string? ComponentKey { get; set; }

    /// <summary>
    /// Set to true when a row with no Id is saved, and back to false about 5000 ms later;
    /// CreatedUserEmail is not cleared when this resets.
    /// </summary>
    private bool ShowUserCreatedMessage { get; set; }

    private string? CreatedUserEmail { get; set; }

    private readonly DialogSettings DialogParams = new DialogSettings();

    /// <summary>
    /// Acts only on BeginEdit and Save; all other request types pass through untouched, and
    /// args.Data is changed in place.
    /// </summary>
    public void HandleActionBegin(ActionEventArgs<UserDetailsViewModel> args)
    {
        try
        {
            // Generate new key for each grid action to force component refresh
            if (args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit)
            {
                ComponentKey = Guid.NewGuid().ToString();
            }
            else if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
            {
                // When Data is null on Save, both the normalization and the created notice are
                // skipped.
                if (args.Data != null)
                {
                    // Ensure required fields are present
                    args.Data.UserName = args.Data.UserName ?? string.Empty;
                    args.Data.Email = args.Data.Email ?? string.Empty;
                    args.Data.PhoneNumber = args.Data.PhoneNumber ?? string.Empty;
                    args.Data.RoleNames = args.Data.RoleNames ?? new List<string>();

                    // Check if this is a new user being added
                    if (string.IsNullOrEmpty(args.Data.Id))
                    {
                        ShowUserCreatedMessage = true;
                        CreatedUserEmail = args.Data.Email;
                        // Start a timer to hide the message after 5 seconds
                        _ = Task.Run(async () =>
                        {
                            // Each save starts its own delay, so after saves two seconds apart the
                            // first timer hides the second notice three seconds after it appears.
                            await Task.Delay(5000);  // 5 seconds
                            ShowUserCreatedMessage = false;
                            await InvokeAsync(StateHasChanged);
                        });
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The callback is started and not awaited, so this handler returns before the parent
            // finishes handling the error.
            _ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
        }
    }
}

/*
 * Navigation menu that reads the cascaded authentication state to decide whether the user is an
 * administrator, and opens a setup panel on request. The role is re-read on initialization and on
 * every parameter change, so the admin flag follows a new cascaded state.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.JSInterop;
using Microsoft.Extensions.Configuration;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Web;
using System.Security.Claims;
using Pelrobex.Authorization.Data.Models;
using System.Net.Http.Json;
using Pelrobex.Log.Model;
using Pelrobex.InternalServices.AuditLog.Model;
using Microsoft.Extensions.Logging;
using System.Net.Http;
using System;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Blazor.Shared;

public partial class NavMenu : ComponentBase
{

    [Inject]
    private IJSRuntime JS{get;set;} 
    [Inject]
    private IConfiguration Configuration{get;set;} 

    private IJSRuntime jsRuntime;
    private IConfiguration configuration;

    [CascadingParameter]
    public SetupPanel SetupPanel{get;set;} 

    [CascadingParameter]
    private Task<AuthenticationState> AuthenticationStateTask{get;set;} 

    private SetupPanel setupPanel;
    protected bool IsAdmin { get; private set; }
    private Task<AuthenticationState> authenticationStateTask;
    protected override async Task OnInitializedAsync()
    {
        // The role is awaited first, so IsAdmin and IsLoading are set before AuthCheck runs.
        await this.UpdateUserRole();
        await this.AuthCheck();
    }
    protected bool IsLoading { get; private set; } = true;
    private bool isAdmin;
    private bool isLoading;
    protected override async Task OnParametersSetAsync()
    {
        await this.UpdateUserRole();
    }
    [Inject]
    private NavigationManager NavigationManager{get;set;} 

    private NavigationManager navigationManager;
    /// <summary>
    /// Uses the cascaded SetupPanel when there is one, and otherwise asks the JavaScript sidebar to
    /// show the panel.
    /// </summary>
    public async Task ToggleSetupPanel()
    {
        if(this.SetupPanel != null)
        {
            await this.SetupPanel.Show();
        }
        else
        {
            await this.JS.InvokeVoidAsync("Pelrobex.SidebarManager.showSetupPanel");
        }
    }
    private async Task UpdateUserRole()
    {
        // With no cascading authentication state, IsAdmin keeps its previous value and IsLoading
        // stays true.
        if( this.AuthenticationStateTask != null )
        {
            AuthenticationState authState = await this.AuthenticationStateTask;
            ClaimsPrincipal user = authState.User;
    
            this.IsAdmin = user.IsInRole("Admin");
            this.IsLoading = false;
        }
    }
}

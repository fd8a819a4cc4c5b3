using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Pelrobex.InternalServices.EntityCheck.Model;
using Pelrobex.Data.Model.EmailGrp;
using Syncfusion.Blazor.DropDowns;
using Pelrobex.Data.Model.Smtp;



        namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class EmailGroupEditForm
	{
        private const string PROXY_EMAIL = "Audit Report <audit-report@reports.example>";
        private SfDropDownList<string, SmtpEssenceDto> _sfServerDropDown;
    
        [Inject]
        protected IEntityCheckRequestProcessor EntityCheckRequestProcessor { get; set; }

        [Parameter]
        public SimpleEmailGroupDto EmailGroup { get; set; }
        
        [Parameter] 
        public bool IsEdit { get; set; }

        [Parameter] 
        public EventCallback<SimpleEmailGroupDto> OnSave { get; set; }
        
        [Parameter] 
        public EventCallback OnCancel { get; set; }

        /// <summary>
        /// True only for this exact server id; comparison is ordinal and case-sensitive.
        /// </summary>
        private bool IsProxySmtpServer => EmailGroup.SmtpServerId == "Proxy_Pelrobex";
    
   
        
        protected override async Task OnParametersSetAsync()
        {
            // Runs on every parameter set, not only the first. A failed check throws from the
            // processor and is caught here so the form still renders.
            try
            {
                await TestConnection(EmailGroup); // Ensures connection is tested before proceeding
            }
            catch (Exception)
            {
                // The form must stay usable so the group can be created or corrected.
            }
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Refresh the dropdown data first
                await _sfServerDropDown.RefreshDataAsync();
                
                // Now set the FromAddress based on selected server type
                if (!string.IsNullOrEmpty(EmailGroup?.SmtpServerId))
                {
                    UpdateFromAddressBasedOnServerType();
                }
                
                // Values changed after rendering are not shown until a new render is requested.
                StateHasChanged();
            }
            await base.OnAfterRenderAsync(firstRender);
        }

        private async Task TestConnection(SimpleEmailGroupDto emailGroup)
        {
            await EntityCheckRequestProcessor.Process<SimpleEmailGroupDto>(emailGroup, "SimpleEmailGroupConnectionCheck");
            
        }
        
    }
}

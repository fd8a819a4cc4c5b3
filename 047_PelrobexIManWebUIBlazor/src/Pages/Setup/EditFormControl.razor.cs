/*
 * Code-behind for a confirmation control shown while a lookup key is edited. Its holder passes in
 * the key, up to six key definitions, a context array and a confirm callback. When the confirm
 * handler runs, it awaits that callback with true and then hides the control by clearing
 * IsVisible.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Syncfusion.Blazor.Buttons;
using Pelrobex.Data.Model.AuditTrails;
using Syncfusion.Blazor.Popups;
using Pelrobex.Data.Model.Lookups;


        namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    public partial class EditFormControl
	{
  
		private Syncfusion.Blazor.SfBaseComponent Dialog;
	
        [Parameter]
        public string[] Context { get; set; }
        
        [Parameter]
        public LookupKeyDto LookupKey { get; set; }
        
    
        [Parameter]
        public LookupKeyDefinitionDto LookupKey1Definition { get; set; }
    

        [Parameter]
        public LookupKeyDefinitionDto LookupKey2Definition { get; set; }
    

        [Parameter]
        public LookupKeyDefinitionDto LookupKey3Definition { get; set; }
    

        [Parameter]
        public LookupKeyDefinitionDto LookupKey4Definition { get; set; }
    

        [Parameter]
        public LookupKeyDefinitionDto LookupKey5Definition { get; set; }
    

        [Parameter]
        public LookupKeyDefinitionDto LookupKey6Definition { get; set; }
    
        /// <summary>
        /// Must be supplied by the holder, because OnConfirmClick invokes it directly.
        /// </summary>
        [Parameter]
        public Func<bool,Task> OnConfirm { get; set; }
        
        public string EditContext { get; }
        
        /// <summary>Open as it is placed: its holder places it while a key is being edited.</summary>
        protected bool IsVisible { get; set; } = true;
        
      
        private async Task OnConfirmClick(MouseEventArgs args)
        {
            await OnConfirm.Invoke(true); //Always returns true for editing.
            // Runs only after the callback finishes; if the callback throws, this step is skipped
            // and the control stays open.
            IsVisible = false;
            
        }
        
   

       
    }
}

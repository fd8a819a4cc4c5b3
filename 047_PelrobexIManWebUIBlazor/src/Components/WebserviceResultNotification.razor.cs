/*
 * Shows a toast with a resource message when a web service call or lookup-definition delete
 * succeeds, then asks the component to re-render; all three handlers route through ShowSave.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Model;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    public partial class WebserviceResultNotification
    {
        #region Success 
        private async void OnWebserviceSuccess()
        {
            await ShowSave(BlazorUIRsrc.GENERAL_SAVED_MESSAGE);
            StateHasChanged();
        }

        /// <summary>
        /// The event argument is not read, so this shows the same saved message as
        /// OnWebserviceSuccess.
        /// </summary>
        private async void OnWebserviceSuccessEntity(EventArgs obj)
        {
            await ShowSave(BlazorUIRsrc.GENERAL_SAVED_MESSAGE);
            StateHasChanged();
        }

        private async void OnLookupDefDeleteSuccess()
        {
            await ShowSave(BlazorUIRsrc.LOOKUP_KEY_DEF_DELETED_MESSAGE);
            StateHasChanged();
        }
        #endregion

        /// <summary>
        /// The message becomes the toast's Content.
        /// </summary>
        private async Task ShowSave(string message) =>
            await Toast.ShowAsync(new()
            {
                Content = message
            });
    }
}

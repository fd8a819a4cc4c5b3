/*
 * Shows database version information on the /version route, fetched over HTTP when the page
 * initialises. LoadVersionInfo runs one load cycle: it raises IsLoading and clears ErrorMessage,
 * then requests the version object, then either stores it with a check time or records an error
 * text, and finally lowers IsLoading. StateHasChanged runs at both ends, so the view shows the
 * loading state before the request and the outcome after it.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;
using Pelrobex.InternalServices.EntityCheck.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    /// <summary>
    /// A page for displaying version information
    /// </summary>
    [Route("/version")]    
    public partial class VersionPage : FluxorComponent
    {
        #region Private Fields

        private const string REFRESH_SVG = "data:image/svg+xml;utf8,<svg version='1.1' id='fi_560450' xmlns='http://www.w3.org/2000/svg' xmlns:xlink='http://www.w3.org/1999/xlink' x='0px' y='0px' viewBox='0 0 512 512' style='enable-background:new 0 0 512 512;' xml:space='preserve'>\r\n<g fill='rgba(211,47,47,0.85)'><g><path d='M446.709,166.059c-4.698-7.51-14.73-9.243-21.724-4.043l-48.677,36.519c-6.094,4.585-7.793,13.023-3.926,19.6 C384.73,239.156,391,261.656,391,285.02C391,359.464,330.443,422,256,422s-135-62.536-135-136.98 c0-69.375,52.588-126.68,120-134.165v44.165c0,12.434,14.266,19.357,23.994,11.997l120-90c8.006-5.989,7.994-18.014,0-23.994 l-120-90C255.231-4.37,241,2.626,241,15.02v45.498C123.9,68.267,31,166.001,31,285.02C31,409.093,131.928,512,256,512 s225-102.907,225-226.98C481,243.038,469.135,201.905,446.709,166.059z'></path></g></g></svg>";

        #endregion Private Fields

        #region Injected Properties

        [Inject]
        public HttpClient Http { get; set; }

        [Inject]
        public IState<LicenseInfoState> LicenseInfoState { get; set; }

        [Inject]
        public IDispatcher Dispatcher { get; set; }

        #endregion Injected Properties

        #region Protected Properties

        protected DBVersion VersionInfo { get; set; }

        protected bool IsLoading { get; set; }

        protected string ErrorMessage { get; set; }

        protected System.DateTime LastChecked { get; set; }

        protected string Environment { get; }

        #endregion Protected Properties

        #region Overridden Methods

        /// <summary>
        /// Loading starts during initialisation, so the first render can already show the loading
        /// state.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            await LoadVersionInfo();
        }

        #endregion Overridden Methods

        #region Private Methods

        private async Task LoadVersionInfo()
        {
            // Rendering here, before the first await, shows the loading state while the request is
            // pending, and clearing ErrorMessage hides any earlier failure.
            IsLoading = true;
            ErrorMessage = null;
            StateHasChanged();

            try
            {
                try
                {
                    // Retrieve version information
                    var result = await Http.GetFromJsonAsync<DBVersion>("entityCheck/Versions");

                    // On success the result replaces VersionInfo and LastChecked takes the local
                    // clock time, while on failure both keep their earlier values.
                    VersionInfo = result;
                    LastChecked = System.DateTime.Now;
                }
                catch (HttpRequestException ex)
                {
                    // Network failures and non-success HTTP status codes land here, with the
                    // library's message appended in brackets.
                    ErrorMessage = $"Failed to retrieve version information. Please check your connection and try again. ({ex.Message})";
                }
                catch (System.Exception ex)
                {
                    // Other failures, such as a body that cannot be read as DBVersion, get a
                    // generic message carrying the exception text.
                    ErrorMessage = $"An unexpected error occurred: {ex.Message}";
                }
            }
            finally
            {
                // Runs on success and on failure, so the loading state is cleared and the final
                // state rendered.
                IsLoading = false;
                StateHasChanged();
            }
        }

        #endregion Private Methods
    }
}

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Pelrobex.IManWebUI.Blazor.Data;
    using Syncfusion.Blazor.Buttons;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Page for configuring security settings.
    /// </summary>
    public partial class SecurityPage : ComponentBase
    {
        #region Properties and Fields

        /// <summary>
        /// Gets or sets the current page route.
        /// </summary>
        [Parameter]
        public string pageRoute { get; set; }

        /// <summary>
        /// Gets or sets the callback invoked when an error occurs.
        /// </summary>
        [Parameter]
        public EventCallback<Exception> OnError { get; set; }

        /// <summary>
        /// Gets or sets the security settings data manager.
        /// </summary>
        [Inject]
        private SecuritySettingsDataManager SecuritySettingsDataManager { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether MFA is enforced.
        /// </summary>
        private bool EnforceMfa { get; set; }

        /// <summary>
        /// Gets or sets the default password length.
        /// </summary>
        private int DefaultPasswordLength { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether password rotation is enabled.
        /// </summary>
        private bool PasswordRotationEnabled { get; set; }

        /// <summary>
        /// Gets or sets the number of days before passwords expire.
        /// </summary>
        private int PasswordExpirationDays { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether data is currently being loaded.
        /// </summary>
        private bool IsLoading { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show the settings restart notice.
        /// </summary>
        private bool ShowRestartNotice { get; set; }

        #endregion

        #region Platform Methods

        /// <summary>
        /// Loads security settings when the component is initialized.
        /// </summary>
        /// <returns>A task representing the asynchronous operation.</returns>
        protected override async Task OnInitializedAsync()
        {
            try
            {
                this.IsLoading = true;

                // The four reads run one after another, and a throw from any of them skips the
                // rest, leaving those fields at their default values.
                this.EnforceMfa = await this.SecuritySettingsDataManager.GetMfaPolicyAsync();
                this.DefaultPasswordLength = await this.SecuritySettingsDataManager.GetDefaultPasswordLengthAsync();
                this.PasswordRotationEnabled = await this.SecuritySettingsDataManager.GetPasswordRotationEnabledAsync();
                this.PasswordExpirationDays = await this.SecuritySettingsDataManager.GetPasswordExpirationDaysAsync();
            }
            catch (Exception ex)
            {
                // Errors are passed to the parent instead of being rethrown, so the finally block
                // still clears the loading flag.
                await this.OnError.InvokeAsync(ex);
            }
            finally
            {
                this.IsLoading = false;
                // Needed so the loaded values or the cleared loading state render even when
                // loading fails partway.
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Saves an updated default password length.
        /// </summary>
        /// <param name="passwordLength">The new password length.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task SaveDefaultPasswordLengthAsync(int passwordLength)
        {
            // Captured before any await so a throw from the update can put the field back to what
            // the page showed before this call.
            var previousValue = this.DefaultPasswordLength;

            try
            {
                this.IsLoading = true;
                // Forces a render now so the loading state shows before the await yields, rather
                // than only after the save finishes.
                this.StateHasChanged();

                var success = await this.SecuritySettingsDataManager.UpdateDefaultPasswordLengthAsync(passwordLength);

                // A false result is not reported through OnError: the field keeps its old value
                // and no restart notice appears.
                if (success)
                {
                    // The field is updated only after the service accepts the value, so the page
                    // never shows an unsaved length as current.
                    this.DefaultPasswordLength = passwordLength;
                    // Stays set for the rest of the component's lifetime once any save succeeds;
                    // nothing shown here clears it.
                    this.ShowRestartNotice = true;
                }
            }
            catch (Exception ex)
            {
                // Rollback happens only on an exception; a false result from the update never
                // reaches here and leaves the field at its old value.
                this.DefaultPasswordLength = previousValue;
                await this.OnError.InvokeAsync(ex);
            }
            finally
            {
                // Runs on success, on a false result and on an exception, so the loading state
                // never stays set after a save.
                this.IsLoading = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Saves the MFA enforcement policy setting.
        /// </summary>
        /// <param name="enforceMfa">True to enforce MFA for all users.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task SaveMfaPolicyAsync(bool enforceMfa)
        {
            try
            {
                this.IsLoading = true;
                this.StateHasChanged();

                var success = await this.SecuritySettingsDataManager.UpdateMfaPolicyAsync(enforceMfa);

                if (success)
                {
                    this.EnforceMfa = enforceMfa;
                    this.ShowRestartNotice = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the flag is set to the negation of the requested value rather than a
                // captured previous value, so the rollback restores the earlier state only when
                // the request was a flip of it.
                this.EnforceMfa = !enforceMfa;
                await this.OnError.InvokeAsync(ex);
            }
            finally
            {
                this.IsLoading = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Saves an updated password expiration days setting.
        /// </summary>
        /// <param name="expirationDays">The new password expiration days setting.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task SavePasswordExpirationDaysAsync(int expirationDays)
        {
            // Captured before the await so the catch block can restore the number of days shown
            // before this call.
            var previousValue = this.PasswordExpirationDays;

            try
            {
                this.IsLoading = true;
                this.StateHasChanged();

                var success = await this.SecuritySettingsDataManager.UpdatePasswordExpirationDaysAsync(expirationDays);

                if (success)
                {
                    this.PasswordExpirationDays = expirationDays;
                    this.ShowRestartNotice = true;
                }
            }
            catch (Exception ex)
            {
                this.PasswordExpirationDays = previousValue;
                await this.OnError.InvokeAsync(ex);
            }
            finally
            {
                this.IsLoading = false;
                this.StateHasChanged();
            }
        }

        /// <summary>
        /// Saves the password rotation enabled setting.
        /// </summary>
        /// <param name="rotationEnabled">True to enable password rotation.</param>
        /// <returns>A task representing the asynchronous operation.</returns>
        private async Task SavePasswordRotationEnabledAsync(bool rotationEnabled)
        {
            try
            {
                this.IsLoading = true;
                this.StateHasChanged();

                var success = await this.SecuritySettingsDataManager.UpdatePasswordRotationEnabledAsync(rotationEnabled);

                if (success)
                {
                    this.PasswordRotationEnabled = rotationEnabled;
                    this.ShowRestartNotice = true;
                }
            }
            catch (Exception ex)
            {
                // On failure the flag is set to the negation of the requested value, not a stored
                // previous value, so it restores the earlier state only when the request flipped
                // it.
                this.PasswordRotationEnabled = !rotationEnabled;
                await this.OnError.InvokeAsync(ex);
            }
            finally
            {
                this.IsLoading = false;
                this.StateHasChanged();
            }
        }

        #endregion

    }
}

/*
 * A modal dialog for adding or editing one key/value parameter. ShowAsync records the add or edit
 * mode, fills AvailableParameters, then opens the dialog. ConfirmAsync validates the form, rejects
 * a key that already exists when adding, then hides the dialog and reports true through OnConfirm.
 * CancelAsync hides the dialog and reports false.
 */
using System.Web;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Pelrobex.Data.Model;
using Pelrobex.IManWebUI.Blazor.Model;
using Syncfusion.Blazor.Popups;

namespace Pelrobex.IManWebUI.Blazor.Components.FormValue;

public partial class FormValueControl : ComponentBase
{
    public class ParameterOption
    {
        public string Text { get; set; }
        public string Value { get; set; }
    }

    /// <summary>
    /// Shared password-input attributes that mask the value and suppress browser and password-manager autofill.
    /// </summary>
    protected static readonly Dictionary<string, object> PasswordInputAttributes = new()
    {
        {"type", "password"},
        {"autocomplete", "new-password"},
        {"autocapitalize", "off"},
        {"autocorrect", "off"},
        {"spellcheck", "false"},
        {"data-form-type", "other"},
        {"data-lpignore", "true"},
        {"data-1p-ignore", "true"},
        {"data-bwignore", "true"},
    };

    private SfDialog Dialog;

    /// <summary>
    /// A fixed set of OAuth grant types: Value holds the protocol string, and Text holds the label
    /// shown to the user.
    /// </summary>
    private static readonly List<ParameterOption> grantTypes = new()
    {
        new ParameterOption {Text = "Authorization Code", Value = "authorization_code"},
        new ParameterOption {Text = "Client Credentials", Value = "client_credentials"},
        new ParameterOption {Text = "Password", Value = "password"},
        new ParameterOption {Text = "Refresh Token", Value = "refresh_token"}
    };

    protected string Title => IsAdd ? "Add Parameter" : "Edit Parameter";

    protected bool IsAdd { get; set; }

    [Parameter] public FormValueItem Item { get; set; }

    [Parameter]
    public bool IsVisible { get; set; }

    [Parameter]
    public Func<bool, Task> OnConfirm { get; set; }

    [Parameter]
    public FormValueList ExistingItems { get; set; }

    protected List<ParameterOption> AvailableParameters { get; set; }
    /// <summary>
    /// Returns the same static list instance to every component, so changing it would affect all
    /// dialogs.
    /// </summary>
    protected static List<ParameterOption> GrantTypes => grantTypes;

    private FluentValidator<FormValueItemValidator> Validator;

    private EditForm EditForm;

    protected async Task CancelAsync()
    {
        IsVisible = false;
        // If OnConfirm is unset, the null-conditional call yields null, and awaiting null would
        // throw, so a completed task is used in its place.
        await (OnConfirm?.Invoke(false) ?? Task.CompletedTask);
    }

    protected async Task ConfirmAsync()
    {
        // Validate the current form state
        if (EditForm.EditContext.Validate())
        {
            // Additional checks for duplicates on add
            if (IsAdd && ExistingItems != null &&
                ExistingItems.Any(i => string.Equals(i.Key, Item.Key, StringComparison.OrdinalIgnoreCase)))
            {
                // The key match ignores case, so adding "Scope" when "scope" exists stops here.
                // The dialog stays open and OnConfirm is not called. Edit mode skips this check.
                return; // duplicate, don't close
            }

            // Hiding happens before the callback, so the dialog is already marked closed while the
            // caller handles the result.
            IsVisible = false;
            await (OnConfirm?.Invoke(true) ?? Task.CompletedTask);
        }
    }

    public async Task ShowAsync(bool isAdd)
    {
        // Set before the dialog opens so Title reads "Add Parameter" or "Edit Parameter" on first
        // display.
        IsAdd = isAdd;

        // Initialize available parameters
        InitializeAvailableParameters();

        await Dialog.ShowAsync();
    }
}

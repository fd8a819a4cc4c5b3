/*
 * Shows a FormValueList in a grid, lets the user edit one entry in a dialog, and passes the list
 * back to the parent through FormValuesChanged after changes. Editing works on a copy: EditItem
 * clones the row and records its key, and OnFormValueClosed writes the copy back to the entry
 * found by that recorded key. Loading, clearing, deleting and the grid's add and update events
 * recompute AvailableParameters and notify the parent, and most of them also refresh the grid.
 * When ShowStandardParameters is set, loading and clearing put the standard parameters back in
 * through EnsureStandardParameters.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Grids;
using System.Web;
using System.Linq;

namespace Pelrobex.IManWebUI.Blazor.Components.FormValue
{
#pragma warning disable BL0007
    public partial class FormValuesControl : ComponentBase

    {
#pragma warning restore BL0007
        /// <summary>
        /// Gets or sets the form values.
        /// </summary>
        [Parameter]
        public FormValueList FormValues { get; set; } = new();

        /// <summary>
        /// Gets or sets the event callback for when form values change.
        /// </summary>
        [Parameter]
        public EventCallback<FormValueList> FormValuesChanged { get; set; }

        /// <summary>
        /// Gets or sets whether to automatically show standard parameter definitions in the list.
        /// </summary>
        [Parameter]
        public bool ShowStandardParameters { get; set; } = false;

        // Dialog and grid components
        private FormValueControl FormValueDialog = default!;
        /// <summary>
        /// Set only through the component reference once rendered, so it can still be null before
        /// the first render; RefreshGrid checks for that.
        /// </summary>
        private SfGrid<FormValueItem> Grid = default!;

        // Standard grant type constants
        internal static List<ParameterOption> GrantTypes { get; } = new()
        {
            new() { Text = "None", Value = "none" },
            new() { Text = "Authorization Code", Value = "authorization_code" },
            new() { Text = "Client Credentials", Value = "client_credentials" }
        };

        // Current edit item
        internal FormValueItem? CurrentEditItem { get; set; } = null;

        // Key of the listed item at the time editing started
        private string? CurrentEditOriginalKey = null;

        // Available parameters for creation
        internal List<ParameterOption> AvailableParameters { get; set; } = new();

        // Token options
        internal List<string> TokenOptions { get;  set; } = new List<string>();
        private static readonly List<ParameterOption> GrantTypeList = new()
        {
            new() { Text = "None", Value = "none" },
            new() { Text = "Authorization Code", Value = "authorization_code" },
            new() { Text = "Client Credentials", Value = "client_credentials" }
        };

        private List<string> ToolbarItems = new() { "Add", "Delete" };

        /// <summary>
        /// Applied to an input, it gives the input type=password so the typed value is masked.
        /// </summary>
        protected static readonly Dictionary<string, object> PasswordInputAttributes = new()
        {
            { "type", "password" }
        };

        public class ParameterOption
        {
            public string Text { get; set; } = string.Empty;
            public string Value { get; set; } = string.Empty;
        }

        private async Task EditItem(FormValueItem item)
        {
            if (item != null)
            {
                // The dialog edits a clone, so cancelling leaves the listed item untouched. The
                // key is saved separately because the clone's key can be changed in the dialog.
                CurrentEditItem = item.Clone();
                CurrentEditOriginalKey = item.Key;
                await FormValueDialog.ShowAsync();
            }
        }

        private async Task OnFormValueClosed(bool confirmed)
        {
            if (confirmed && CurrentEditItem != null)
            {
                // Lookup uses the key recorded when editing started, so a key typed in the dialog
                // can be applied by the key-change branch below.
                var formvalue = FormValues.Find(x => x.Key == CurrentEditOriginalKey);
                if (formvalue != null)
                {
                    // The value is always copied back, but a new key is applied only when the
                    // entry allows key edits; otherwise a changed key is dropped. If no entry has
                    // the recorded key, nothing is written, yet the grid is still refreshed and
                    // the parent notified.
                    formvalue.Value = CurrentEditItem.Value;

                    // Handle key change if editable
                    if (formvalue.IsKeyEditable)
                    {
                        formvalue.Key = CurrentEditItem.Key;
                    }
                }

              

                UpdateAvailableParameters();
                await RefreshGrid();
                await NotifyFormValuesChanged();
            }
            // Cleared after both confirm and cancel, so each edit starts from a new clone.
            CurrentEditItem = null;
        }

        public async Task LoadRealmUrlEncodedString(string urlEncodedString)
        {
            // Replaces the list instance rather than filling the old one, and the parent receives
            // the new instance through the callback.
            FormValues = FormValueList.Parse(urlEncodedString);

            if (ShowStandardParameters)
            {
                FormValues.EnsureStandardParameters();
            }

            UpdateAvailableParameters();
            await RefreshGrid();
            await NotifyFormValuesChanged();
        }

        private async Task ClearListForm()
        {
            FormValues.Clear();

            if (ShowStandardParameters)
            {
                FormValues.EnsureStandardParameters();
            }
            
            UpdateAvailableParameters();
            await RefreshGrid();
            await NotifyFormValuesChanged();
        }

        private async Task DeleteItem(FormValueItem item)
        {
            // An item that is not deletable is ignored, with no refresh and no notification.
            if (item != null && item.IsDeletable)
            {
                FormValues.Remove(item);
                await RefreshGrid();
                UpdateAvailableParameters();
                await NotifyFormValuesChanged();
            }
        }

        private async Task EndEdit()
        {
            await Grid.EndEditAsync();
        }

        /// <summary>
        /// Cancels row creation when the key or value is empty or whitespace, or when the key
        /// already exists in any letter case. For example, "Scope" is rejected if "scope" is
        /// already listed. Only an accepted row triggers the recompute and notification.
        /// </summary>
        private async Task ActionBeginHandler(RowCreatingEventArgs<FormValueItem> args)
        {
            // Validate new item
            if (string.IsNullOrWhiteSpace(args.Data.Key))
            {
                args.Cancel = true;
                return;
            }

            if (string.IsNullOrWhiteSpace(args.Data.Value))
            {
                args.Cancel = true;
                return;
            }

            // Check for duplicate keys
            if (FormValues.Any(p => p.Key.Equals(args.Data.Key, StringComparison.OrdinalIgnoreCase)))
            {
                args.Cancel = true;
                return;
            }
            UpdateAvailableParameters();
            await NotifyFormValuesChanged();
        }

        private async Task HandleRowAdded()
        {
            UpdateAvailableParameters();
            await NotifyFormValuesChanged();
        }

        private async Task HandleRowUpdated()
        {
            UpdateAvailableParameters();
            await NotifyFormValuesChanged();
        }

        private async Task HandleDoubleClickAsync(RecordDoubleClickEventArgs<FormValueItem> args)
        {
            if (args.RowData != null)
            {
                // Edit the item
                await EditItem(args.RowData);
            }
        }

        private async Task NotifyFormValuesChanged()
        {
            // With no parent handler bound, the notification is skipped.
            if (FormValuesChanged.HasDelegate)
                await FormValuesChanged.InvokeAsync(FormValues);
        }

        private async Task RefreshGrid()
        {
            if (Grid != null)
            {
                await Grid.Refresh();
            }
            // Runs even when the grid is not yet available, so the component still re-renders.
            StateHasChanged();
        }

    }
}

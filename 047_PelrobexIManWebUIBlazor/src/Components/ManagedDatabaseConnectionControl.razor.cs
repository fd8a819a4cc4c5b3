/*
 * Wraps a combo box of managed database connections whose value is a connection string. User
 * selections are reported through ConnectionStringChanged, and a parent can refresh the list on
 * demand.
 */
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.DbConnection;
using Pelrobex.IManWebUI.Blazor.Data;
using Syncfusion.Blazor.DropDowns;

namespace Pelrobex.IManWebUI.Blazor.Components;

/// <summary>
/// A combo box which lists the managed database connections.
/// </summary>
public partial class ManagedDatabaseConnectionControl : ComponentBase
{
#region dependencies

    [Inject] ManagedDbConnectionDataManager DbConnectionDataManager { get; set; }

#endregion

#region Parameters And Event Callbacks

    [Parameter] public bool Enabled { get; set; }
    [Parameter] public string ConnectionString { get; set; }
    [Parameter] public EventCallback<string> ConnectionStringChanged { get; set; }

    #endregion

    private bool _hasRendered = false;
    private string _renderedConnectionString;
    private bool _renderedEnabled;

    private SfComboBox<string, DbConnectionDto> _comboBox;

    private async Task OnValueChangedAsync(ChangeEventArgs<string, DbConnectionDto> args)
    {
        // Only user-driven changes are reported, so programmatic value updates do not echo back to
        // the parent binding.
        if (args.IsInteracted)
        {
            await ConnectionStringChanged.InvokeAsync(args.Value);
        }
    }

    /// <summary>
    /// Refreshes the combo box's data source.
    /// </summary>
    public async Task RefreshAsync()
    {
        // While no combo box reference is held, the call does nothing.
        if (_comboBox != null)
            await _comboBox.RefreshDataAsync();
    }
}

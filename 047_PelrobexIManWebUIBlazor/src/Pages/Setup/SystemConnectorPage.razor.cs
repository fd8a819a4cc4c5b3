/*
 * Code-behind for a Syncfusion grid page that edits system connector rows. On init it loads a
 * connector factory instance from the injected metadata manager. While a row is saved, it replaces
 * null string fields with empty strings. Toolbar clicks either reload the factory instance and
 * refresh the grid, or raise the load-log flag. Failures from grid saves, the refresh and grid
 * data operations go to the parent through OnError.
 */
#pragma warning disable BL0007
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.Connectors;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Syncfusion.Blazor.Grids;
using Syncfusion.Blazor.Navigations;
using static Pelrobex.IManWebUI.Blazor.Constants.GridConstants;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class SystemConnectorPage : ComponentBase
{
	/// <summary>
	/// Set in OnInitializedAsync and replaced by each refresh; stays at its default if the first
	/// load throws.
	/// </summary>
	private ConnectorFactoryInstance _connectorFactoryInstance = default!;
	/// <summary>
	/// Moves Idle, Refreshing, Done, then Idle again, all inside ToolbarClick; an exception sends
	/// it straight back to Idle.
	/// </summary>
	private RefreshState _refreshState = RefreshState.Idle;
	private bool _showLoadLog;

	private enum RefreshState { Idle, Refreshing, Done }

	[Inject]
	private MetaDataDataManager MetaDataManager { get; set; } = default!;

	[Parameter]
	public string? pageRoute { get; set; }

	[Parameter]
	public EventCallback<Exception> OnError { get; set; }

	// Handles grid actions before they are executed
	public void HandleActionBegin(ActionEventArgs<SystemConnectorDTO> args)
	{
		try
		{
			// Only Save requests are changed; every other request type passes through untouched.
			if (args.RequestType == Syncfusion.Blazor.Grids.Action.Save)
			{
				var currentData = args.Data;
				if (currentData is not null)
				{
					// NullableReferenceTypes conversion workaround: Syncfusion Grid places null when the user opens a New Row dialog without touching a field,
					// even when a default value is specified. These guards replace null with default values for all required fields.
					currentData.SystemId = currentData.SystemId ?? string.Empty;
					currentData.Description = currentData.Description ?? string.Empty;
					currentData.Assembly = currentData.Assembly ?? string.Empty;
					currentData.ConnectionString = currentData.ConnectionString ?? string.Empty;
					currentData.UserId = currentData.UserId ?? string.Empty;
					currentData.Password = currentData.Password ?? string.Empty;
					currentData.Company = currentData.Company ?? string.Empty;
					currentData.ConnectorVersion = currentData.ConnectorVersion ?? string.Empty;
				}
			}
		}
		catch (Exception ex)
		{
			// The error is handed to OnError on the component's dispatcher without awaiting, so
			// this synchronous handler returns at once.
			_ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
		}
	}
	protected override async Task OnInitializedAsync()
	{
		try
		{
			// Failures here are swallowed, and the page renders without a factory instance.
			_connectorFactoryInstance = await MetaDataManager.GetConnectorFactoryInstance();
		}
		catch
		{
		}
	}

	private async Task ToolbarClick(Syncfusion.Blazor.Navigations.ClickEventArgs args)
	{
		if (args.Item.Id == "RefreshConnectors")
		{
			try
			{
				_refreshState = RefreshState.Refreshing;
				// Rendering before the first await lets the Refreshing state show while the reload
				// runs.
				StateHasChanged();

				// Order matters: the cache is cleared, the instance is fetched again with reload:
				// true, and only then is the grid refreshed.
				await MetaDataManager.InvalidateConnectorCache();
				_connectorFactoryInstance = await MetaDataManager.GetConnectorFactoryInstance(reload: true);
				await Grid.Refresh();

				_refreshState = RefreshState.Done;
				StateHasChanged();
				// Done stays for 2500 ms before the state returns to Idle.
				await Task.Delay(2500);
				_refreshState = RefreshState.Idle;
			}
			catch (Exception ex)
			{
				_refreshState = RefreshState.Idle;
				await OnError.InvokeAsync(ex);
			}
		}
		else if (args.Item.Id == "LoadLog")
		{
			// Only raises the flag; nothing in this class clears it.
			_showLoadLog = true;
		}
	}

	private void OnFailure(FailureEventArgs args)
	{
		_ = InvokeAsync(async () => await OnError.InvokeAsync(args.Error));
	}

	private string GridCssClass
	{
		get => "grid-container";
	}

	private List<object> ToolbarItems { get; set; } = ToolbarItemGridConstants.SystemConnectorsToolbarItems;

	private SfGrid<SystemConnectorDTO> Grid { get; set; } = default!;

	private SystemConnectorEditForm CurrentEditForm { get; set; } = default!;

	/// <summary>
	/// The left offset centres an 1100px box; in a 1500px-wide container it gives (1500 - 1100) / 2
	/// = 200px.
	/// </summary>
	private DialogSettings EditDialogSettings { get; set; } = new DialogSettings
	{
		Width = "60%",
		Position = new DialogPosition { Top = "100px", Left = "calc((100% - 1100px) / 2)" }
	};
}

/*
 * Hosts the lookup grid and prepares rows for its edit dialog: when editing begins, every null
 * string field of the LookupDto is replaced by an empty string. Any exception raised during that
 * step goes to the OnError callback instead of escaping the grid event.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;
using Syncfusion.Blazor.Grids;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{

		public partial class LookupsPage : ComponentBase
		{
				#region Parameters ------------------------------------

				[Inject] protected NavigationManager NavigationManager { get; set; } = default!;

				[Parameter] public string pageRoute { get; set; } = String.Empty;

				[Parameter] public EventCallback<Exception> OnError { get; set; }

				#endregion Parameters

				#region Child Components
				private SfGrid<LookupDto> Grid { get; set; } = default!;

				private LookupEditForm CurrentEditForm { get; set; } = default!;
				#endregion Child Components

				public void HandleActionBegin(ActionEventArgs<LookupDto> args)
				{
						try
						{
								// All other request types pass through untouched.
								if (args.RequestType == Syncfusion.Blazor.Grids.Action.BeginEdit)
								{
										var dto = args.Data;
										if (dto != null)
										{
												// Changes the row object in place; fields that
												// already hold a value keep it, and only nulls
												// become empty strings.
												dto.Id = dto.Id ?? string.Empty;
												dto.Description = dto.Description ?? string.Empty;
												dto.ConnectionString = dto.ConnectionString ?? string.Empty;
												dto.SqlSelect = dto.SqlSelect ?? string.Empty;
												dto.SqlFrom = dto.SqlFrom ?? string.Empty;
												dto.SqlWhere = dto.SqlWhere ?? string.Empty;
												dto.InternalLookupTable = dto.InternalLookupTable ?? string.Empty;
										}
								}
						}
						catch (Exception ex)
						{
								// Use InvokeAsync to safely trigger the async event on the component's synchronization context.
								_ = InvokeAsync(async () => await OnError.InvokeAsync(ex));
						}
				}

				/// <summary>
				/// The edit dialog is at least 400px high and 800px wide.
				/// </summary>
				protected DialogSettings DialogSettings { get; } = new DialogSettings { MinHeight = "400px", Width = "800px" };
		}
}

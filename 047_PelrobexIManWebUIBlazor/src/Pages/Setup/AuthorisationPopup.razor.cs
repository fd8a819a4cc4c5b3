/*
 * Code-behind for a component holding an injected NavigationManager.
 */
using Microsoft.AspNetCore.Components;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	public partial class AuthorisationPopup : ComponentBase
	{
		[Inject] public NavigationManager NavigationManager { get; set; }


	}
}

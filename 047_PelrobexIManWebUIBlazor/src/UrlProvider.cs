using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

namespace Pelrobex.IManWebUI.Blazor;

public class UrlProvider : IUrlProvider
{
	private const int DEVELOPMENT_PORT = 44303;
	private IWebAssemblyHostEnvironment _webAssemblyHost;

	/// <summary>
	/// Get-only, so only a constructor or initializer here can set it.
	/// </summary>
	public string BaseUrl { get; }
}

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

	/// <summary>
	/// The address the app came from (the proxy); in development, where the app is served on its own port,
	/// the proxy's port on the same host.
	/// </summary>
	public UrlProvider(IWebAssemblyHostEnvironment webAssemblyHost)
	{
		_webAssemblyHost = webAssemblyHost;
		BaseUrl = webAssemblyHost.IsDevelopment()
			? new UriBuilder(webAssemblyHost.BaseAddress) { Scheme = Uri.UriSchemeHttps, Port = DEVELOPMENT_PORT }.Uri.ToString()
			: webAssemblyHost.BaseAddress;
	}
}

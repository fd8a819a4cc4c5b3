using System.Net;
using Microsoft.AspNetCore.Http;
using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// Answers an HTML request while the service's key hierarchy cannot be
/// unlocked, with a page that names the key and says how to unlock it.
///
/// A request that reads a credential column cannot decrypt, so it would fail
/// later with no diagnostic, and the operator has no way to know the service is
/// locked rather than broken; checking status first turns that into a response
/// that names the key and the recovery. Only HTML GET requests are turned away,
/// so other requests still reach the application and keep their normal status
/// and content type.
/// </summary>
public sealed class KeyHierarchyLockedMiddleware
{
	private const string HTML_MEDIA_TYPE = "text/html";
	private const string RETRY_AFTER_SECONDS = "60";

	private readonly RequestDelegate _next;

	public KeyHierarchyLockedMiddleware(RequestDelegate next)
	{
		_next = next ?? throw new ArgumentNullException(nameof(next));
	}

	/// <summary>
	/// <paramref name="statusSource"/> is optional - a service that registers no
	/// status source simply never turns a request away.
	/// </summary>
	public async Task InvokeAsync(HttpContext context, IKeyHierarchyStatusSource? statusSource = null)
	{
		var status = statusSource?.Current;

		// With no source or no answer, or an unlocked hierarchy, or a request that does not want
		// HTML, the request passes through unchanged.
		if (status is null || status.IsLocked == false || WantsHtml(context.Request) == false)
		{
			await _next(context);
			return;
		}

		// Nothing is passed to the next middleware past this point, so the response is written
		// here and nowhere else.
		context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
		context.Response.ContentType = "text/html; charset=utf-8";
		// Matches the one-minute recheck in the status cache, so a retry lands on a fresh answer.
		context.Response.Headers.RetryAfter = RETRY_AFTER_SECONDS;
		// Stops a browser or proxy from replaying the locked page after the service has been
		// unlocked.
		context.Response.Headers.CacheControl = "no-store";

		await context.Response.WriteAsync(Render(status), context.RequestAborted);
	}

	/// <summary>
	/// The page shown while the service is locked. The key locator and the reason
	/// are HTML-encoded before they are written.
	/// </summary>
	public static string Render(KeyHierarchyStatus status)
	{
		// The locator and reason may hold markup characters; encoding them keeps them from being
		// read as HTML.
		var locator = WebUtility.HtmlEncode(status.KekLocator);
		var reason = WebUtility.HtmlEncode(status.Reason);

		const string style = "body{font-family:Segoe UI,Arial,sans-serif;max-width:46em;margin:4em auto;padding:0 1.5em;color:#1f2933;line-height:1.5}"
			+ "h1{font-size:1.6em;margin-bottom:.25em}code{background:#f0f2f5;padding:.1em .35em;border-radius:3px}"
			+ "ol li{margin:.4em 0}.muted{color:#52606d}";
		return $"<!DOCTYPE html><html lang=\"en\"><head><meta charset=\"utf-8\"><title>IMan is locked</title>"
			+ $"<style>{style}</style></head><body>"
			+ "<h1>IMan is locked</h1><p>The key that protects stored credentials cannot be opened on this server, "
			+ "so IMan has stopped rather than run with credentials it cannot read.</p>"
			+ $"<p>{Subject(status)} for tenant {status.TenantId} is wrapped by <code>{locator}</code>, but {reason}.</p>"
			+ $"<h2>To unlock</h2><ol>{Unlock(status)}</ol>"
			+ "<p class=\"muted\">This page refreshes its status about once a minute. Services that need credentials "
			+ "will restart once the key can be opened.</p></body></html>";
	}

	private static string Subject(KeyHierarchyStatus status)
	{
		// A key reference of zero is shown as the whole hierarchy rather than as key 0.
		return status.KeyRef == 0 ? "The key hierarchy" : $"Key <code>{status.KeyRef}</code>";
	}

	private static string Unlock(KeyHierarchyStatus status)
	{
		// A hierarchy that needs re-keying gets a single step; any other lockout gets the two ways
		// of restoring the wrapping certificate.
		if (status.RequiresRekey)
		{
			return "<li>Open AdminConsole on this server and run <strong>Re-key</strong> to create the per-column keys.</li>";
		}

		return "<li>Restore that certificate, with its private key and its private-key permissions, to this server; or</li>"
			+ "<li>Open AdminConsole on this server and run <strong>Recover onto this server</strong> with the recovery code "
			+ "issued when the key hierarchy was initialised.</li>";
	}

	private static bool WantsHtml(HttpRequest request)
	{
		// Non-GET requests never see the page, so API calls keep their own status and content
		// type.
		if (HttpMethods.IsGet(request.Method) == false)
		{
			return false;
		}

		foreach (var value in request.Headers.Accept)
		{
			if (value is not null && value.IndexOf(HTML_MEDIA_TYPE, StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return true;
			}
		}

		return false;
	}
}

using System;
using System.Web.UI;

namespace Pelrobex.IManWebUI.Controls
{
	/// <summary>
	/// Helper methods for registering client scripts within server controls.
	/// </summary>
	public class ScriptUtils
	{
		/// <summary>
		/// Registers a client script include identified by URL.
		/// 
		/// Client scripts are registered using the server control's type and the
		/// script URL as a key, so that only one copy of each script
		/// is registered to the client.
		/// </summary>
		/// <param name="control">The server control registering the client script.</param>
		/// <param name="scriptUrl">The name of the client script to register.</param>
		/// <param name="alwaysRegister">Obsolete, not used.</param>
		public static void RegisterClientScript(Control control, string scriptUrl, bool alwaysRegister)
		{
			// Null or empty URLs are rejected before the key is built, since the key and path
			// checks index into the string.
			if (String.IsNullOrEmpty(scriptUrl))
			{
				throw new ArgumentNullException("scriptUrl");
			}

			RegisterStaticScript(control, scriptUrl);
		}

		public static void RegisterClientScript(Control control, string scriptUrl)
		{
			if (String.IsNullOrEmpty(scriptUrl))
			{
				throw new ArgumentNullException("scriptUrl");
			}

			RegisterStaticScript(control, scriptUrl);
		}

		/// <summary>
		/// Registers a client side script that references a public .js file, identified
		/// by URL.
		/// </summary>
		/// <param name="control">The server control registering the client script.</param>
		/// <param name="scriptUrl">The URL of the client script to register.</param>
		private static void RegisterStaticScript(Control control, string scriptUrl)
		{
			var scriptType = control.GetType();
			// Key is the URL with slashes replaced, e.g. "/js/a.js" becomes "_js_a.js", so each
			// script is included once per control type.
			var scriptKey = scriptUrl.Replace('/', '_');

			if (scriptUrl.StartsWith("/"))
			{
				// Absolute paths are OK
			}
			else
			{
				// relative URLs must be fully qualified, otherwise they'll resolve relative to
				// the currently executing request, rather than relative to this control
				var updatedUrl = (scriptUrl[0] == '~') ? scriptUrl : "~/" + scriptUrl;
				// A relative URL such as "js/a.js" becomes "~/js/a.js" before resolving; a URL
				// already starting with '~' is used as is.
				scriptUrl = control.Page.ResolveClientUrl(updatedUrl);
			}

			var scriptManager = ScriptManager.GetCurrent(control.Page);
			// During an asynchronous postback only ScriptManager registrations reach the client,
			// so the Page registration is used only for full requests.
			if ((scriptManager != null) && scriptManager.IsInAsyncPostBack)
			{
				ScriptManager.RegisterClientScriptInclude(control, scriptType, scriptKey, scriptUrl);
			}
			else
			{
				control.Page.ClientScript.RegisterClientScriptInclude(scriptType, scriptKey, scriptUrl);
			}
		}
	}
}

using System;

using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;

namespace Pelrobex.Scripting.Eval.VbScript
{
	/// <summary>
	/// Helper for rebuilding the Common CustomScripts stub DLL on demand.
	/// </summary>
	internal static class CustomScriptStubRebuilder
	{
		/// <summary>
		/// A missing setting means the legacy engine. Any other value that Convert.ToBoolean cannot
		/// parse still throws.
		/// </summary>
		public static bool IsTranslatedVBScriptEnabled(IConfigurationProvider configProvider)
		{
			try
			{
				return Convert.ToBoolean(configProvider.ConfigurationSetting("TRANSLATEDVBSCRIPT"));
			}
			catch (MissingConfigSettingException)
			{
				return false;
			}
		}

		/// <summary>
		/// Rebuilds the Common CustomScripts stub DLL. Wrapped in a try/catch that logs
		/// rather than throwing — a build failure must not abort the caller's operation.
		/// </summary>
		public static void Rebuild(
			ICustomScriptStubBuilder stubBuilder,
			MediatR.IMediator mediator,
			IFileSystem fileSystem,
			IConfigurationProvider configProvider)
		{
			try
			{
				var customScripts = new CustomScriptCollection(mediator);
				// The returned path is discarded. When there are no scripts, nothing is built and
				// the old stub stays.
				stubBuilder.BuildCommonScripts(customScripts.Functions, configProvider.WorkPath, fileSystem);
			}
			catch (Exception e)
			{
				// Only the message is logged; the stack trace is lost, and the caller carries on
				// without a fresh stub.
				System.Diagnostics.Trace.TraceWarning("Failed to rebuild Common CustomScripts stub: {0}", e.Message);
			}
		}
	}
}

using Pelrobex.Utils;

namespace Pelrobex.Connectors.SageX3
{
	/// <summary>
	/// Whether X3 requests ask the server for a trace, from the SAGEX3TRC setting.
	/// </summary>
	internal class TraceWriter
	{
		private const string SAGE_X3_TRACE = "SAGEX3TRC";

		private static bool _trace;
		private static bool _traceLoaded;

		/// <summary>
		/// Read once per process; a missing setting leaves tracing off.
		/// </summary>
		public static bool Trace
		{
			get
			{
				if (!_traceLoaded)
				{
					if (ConfigurationUtil.HasConfigSetting(SAGE_X3_TRACE))
					{
						_trace = ConfigurationUtil.ConfigurationSetting(SAGE_X3_TRACE).ConvertTo<bool>();
					}
					_traceLoaded = true;
				}
				return _trace;
			}
		}
	}
}

using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Controllers;

/// <summary>
/// Which transform-level IO controller types the record-monitor flag applies to, and how it
/// is read and written. The flag belongs to the adapter, so it is no SetupOption on either
/// form surface.
/// </summary>
internal static class MonitorSupport
{
	public static bool SupportedBy(IOControllerType controllerType)
	{
		return controllerType == IOControllerType.eEmailController;
	}

	/// <summary>
	/// Whether the source's stored definition monitors records of this transform.
	/// </summary>
	public static bool IsMonitored(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		IOControllerAdapter adapter = MonitorAdapter(tfmDef, loadAdapter);
		return adapter != null && adapter.Monitor;
	}

	/// <summary>
	/// Record the monitor flag onto the controller adapter created over the loaded
	/// definition. A no-op when nothing changes.
	/// </summary>
	public static void Set(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter, bool monitor)
	{
		IOControllerAdapter adapter = MonitorAdapter(tfmDef, loadAdapter);
		// A missing adapter or an unchanged value leaves the definition untouched, so a guarded
		// run reports no change.
		if (adapter != null && adapter.Monitor != monitor)
		{
			adapter.Monitor = monitor;
		}
	}

	private static IOControllerAdapter MonitorAdapter(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		// All three checks run before the adapter is loaded, so transforms that are not email IO
		// controllers never reach loadAdapter.
		if (!tfmDef.HasIOController ||
		    tfmDef.TransformType != TransformTypes.eRead ||
		    !SupportedBy(tfmDef.IOController.Type))
		{
			return null;
		}

		IOControllerAdapter adapter = loadAdapter(tfmDef);
		// An email controller whose adapter does not support monitoring is treated like an
		// unsupported type: reads give false and writes do nothing.
		if (!adapter.SupportsMonitor)
		{
			return null;
		}

		return adapter;
	}
}

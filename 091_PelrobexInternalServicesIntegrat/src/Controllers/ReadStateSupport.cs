using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Model.WriterSetup;
using Pelrobex.Resources;

namespace Pelrobex.InternalServices.Integration.Controllers;

/// <summary>
/// Which transform-level IO controller types the read-position flag applies to, and how the
/// read-position state is read, discarded and reset. The flag and the state belong to the
/// adapter, so they are no SetupOption on either form surface.
/// </summary>
internal static class ReadStateSupport
{
	public static bool SupportedBy(IOControllerType controllerType)
	{
		return controllerType == IOControllerType.eEmailController;
	}

	/// <summary>
	/// The read-position state carried by the source's stored definition, else null when
	/// nothing is held for this transform.
	/// </summary>
	public static ReadPositionDto Position(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		IOControllerAdapter adapter = ReadStateAdapter(tfmDef, loadAdapter);
		// Null means either that the transform does not qualify or that the adapter holds no
		// position; callers cannot tell the two apart.
		return adapter == null ? null : adapter.ReadPosition;
	}

	/// <summary>
	/// Drop any read-position state from the loaded definition.
	/// </summary>
	public static void Discard(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		// The null-conditional call makes Discard a no-op where the transform or adapter does not
		// qualify.
		ReadStateAdapter(tfmDef, loadAdapter)?.DiscardReadPosition();
	}

	/// <summary>
	/// Address the read-position state at the start of the source stream.
	/// </summary>
	public static void ResetToStart(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		ReadStateAdapter(tfmDef, loadAdapter)?.ResetReadPositionToStart();
	}

	private static IOControllerAdapter ReadStateAdapter(TransformDefinition tfmDef, LoadIOControllerAdapter loadAdapter)
	{
		// Only email IO controller transforms can hold a read position; every other transform gets
		// null, making the callers no-ops.
		if (!tfmDef.HasIOController ||
		    tfmDef.TransformType != TransformTypes.eRead ||
		    !SupportedBy(tfmDef.IOController.Type))
		{
			return null;
		}

		IOControllerAdapter adapter = loadAdapter(tfmDef);
		// An adapter without read-position support is treated as holding nothing, so Position
		// returns null and Discard and ResetToStart do nothing.
		if (!adapter.SupportsReadPosition)
		{
			return null;
		}

		return adapter;
	}
}

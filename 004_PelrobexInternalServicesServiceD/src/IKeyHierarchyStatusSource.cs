using Pelrobex.Utils.Secrets.Keys;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// Reports whether this service can unlock its key hierarchy, so a locked
/// service can say so instead of failing later as a 500 that cannot be told
/// from a configuration fault.
/// </summary>
/// <remarks>
/// The middleware that turns requests away treats a missing source as unlocked,
/// so its absence is never mistaken for a lockout.
/// </remarks>
public interface IKeyHierarchyStatusSource
{
	/// <summary>
	/// The current answer. Held across requests and refreshed from the hierarchy,
	/// so a lockout here is not assumed to persist for the life of the process.
	/// </summary>
	KeyHierarchyStatus Current { get; }
}

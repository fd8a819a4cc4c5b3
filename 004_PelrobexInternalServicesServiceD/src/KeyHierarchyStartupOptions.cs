namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>How a service reacts when its key hierarchy is locked at startup.</summary>
public sealed class KeyHierarchyStartupOptions
{
	/// <summary>For host-to-host services, which have no browser to show a lockout page to.</summary>
	public static KeyHierarchyStartupOptions RefuseToStart => new(refuseToStartWhenLocked: true);

	/// <summary>For the user-facing services, which come up far enough to announce the lockout.</summary>
	public static KeyHierarchyStartupOptions StartAndReport => new(refuseToStartWhenLocked: false);

	/// <summary>
	/// The constructor is private, so the two static properties are the only two settings; each
	/// read returns a new instance.
	/// </summary>
	private KeyHierarchyStartupOptions(bool refuseToStartWhenLocked)
	{
		RefuseToStartWhenLocked = refuseToStartWhenLocked;
	}

	/// <summary>Whether startup fails when the key hierarchy is locked.</summary>
	public bool RefuseToStartWhenLocked { get; }
}

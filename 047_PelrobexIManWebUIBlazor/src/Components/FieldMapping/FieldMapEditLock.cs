namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// Only exposes a lock flag and a change notification; nothing shown here sets the flag.
/// </summary>
public sealed class FieldMapEditLock
{
	private bool _locked;

	public event Action? Changed;

	public bool IsLocked => _locked;

	public bool Locked => _locked;

	/// <summary>Takes or releases the lock, telling the listeners when it changes.</summary>
	public void SetLocked(bool locked)
	{
		if (_locked == locked)
			return;
		_locked = locked;
		Changed?.Invoke();
	}
}

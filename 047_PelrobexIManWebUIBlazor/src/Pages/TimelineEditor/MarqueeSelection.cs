/*
 * An immutable value for a rubber-band selection over days and slots. It holds anchor and cursor
 * positions, minimum and maximum bounds, and a target-active flag.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.TimelineEditor;

/// <summary>
/// Marquee (rubber-band drag) selection value.
/// </summary>
public readonly struct MarqueeSelection
{
	/// <summary>
	/// These fields back the read-only bounds properties; a default instance has every value set to
	/// zero or false.
	/// </summary>
	private readonly int _minDay;
	private readonly int _maxDay;
	private readonly int _minSlot;
	private readonly int _maxSlot;
	private readonly bool _targetActive;

	public int AnchorDay { get; }
	public int AnchorSlot { get; }
	public int CursorDay { get; }
	public int CursorSlot { get; }
	public bool TargetActive => _targetActive;
	public int MinDay => _minDay;
	public int MaxDay => _maxDay;
	public int MinSlot => _minSlot;
	public int MaxSlot => _maxSlot;
}

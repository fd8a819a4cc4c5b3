using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;

namespace Pelrobex.IManWebUI.Blazor.Components.FieldMapping;

/// <summary>
/// Field selector widget driven through JS interop.
/// </summary>
public partial class Ej2FieldSelect : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// The widget's JS functions are looked up by these names, so renaming one on either side
	/// breaks interop.
	/// </summary>
	private const string INIT = "Pelrobex.Ej2FieldSelect.init";
	private const string SET_VALUE = "Pelrobex.Ej2FieldSelect.setValue";
	private const string SET_ENABLED = "Pelrobex.Ej2FieldSelect.setEnabled";
	private const string DESTROY = "Pelrobex.Ej2FieldSelect.destroy";

	[Inject] protected IJSRuntime JS { get; set; } = null!;

	[Parameter] public string DataSourceKey { get; set; } = string.Empty;
	/// <summary>Two-way bound current value (a field name).</summary>
	[Parameter] public string? Value { get; set; }
	[Parameter] public EventCallback<string?> ValueChanged { get; set; }
	[Parameter] public bool Enabled { get; set; }
	[Parameter] public bool AllowCustom { get; set; }
	[Parameter] public bool AllowEmpty { get; set; }
	/// <summary>Push <see cref="Value"/> back to the widget when the owner does not accept a change.</summary>
	[Parameter] public bool RestoreRefusedValue { get; set; }
	[Parameter] public string? GroupField { get; set; }
	[Parameter] public string? TextField { get; set; }
	[Parameter] public string? ValueField { get; set; }
	[Parameter] public string? CssClass { get; set; }
	/// <summary>CSS length for the widget popup.</summary>
	[Parameter] public string? PopupHeight { get; set; }

	/// <summary>
	/// Identifies this instance's widget in every JS call; it must stay the same between init and
	/// destroy.
	/// </summary>
	private readonly string _id;
	private DotNetObjectReference<Ej2FieldSelect>? _dotNetRef;
	private bool _initialised;
	/// <summary>
	/// Last value known to be shown by the widget, compared ordinally to skip redundant setValue
	/// calls.
	/// </summary>
	private string? _lastValue;
	private bool _lastEnabled;

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			// Create the reference before init so it is captured into the widget closures.
			_dotNetRef = DotNetObjectReference.Create(this);
			string? initialValue = Value;

			object cfg = new
			{
				valueField = ValueField,
				textField = TextField,
				groupField = GroupField,
				allowCustom = AllowCustom,
				allowEmpty = AllowEmpty,
				popupHeight = PopupHeight,
				value = initialValue,
				enabled = Enabled
			};

			await JS.InvokeVoidAsync(INIT, _id, DataSourceKey, cfg, _dotNetRef);
			_initialised = true;
			// Record what init actually sent, not the current Value, so the check below catches
			// any change made during the await.
			_lastValue = initialValue;
			_lastEnabled = Enabled;

			// Value may have changed while init was awaited.
			if (!string.Equals(Value, _lastValue, StringComparison.Ordinal))
			{
				_lastValue = Value;
				await JS.InvokeVoidAsync(SET_VALUE, _id, Value);
			}
		}
	}

	/// <summary>Called from JS when the user changes the value.</summary>
	[JSInvokable]
	public async Task OnValueChanged(string? value)
	{
		// Set before raising ValueChanged so a re-render caused by the owner's update does not
		// echo the user's own selection back.
		_lastValue = value;
		await ValueChanged.InvokeAsync(value);

		// If the owner refused the change, Value no longer matches the selection;
		// push it back so the widget does not keep displaying the refused selection.
		if (RestoreRefusedValue && !string.Equals(Value, _lastValue, StringComparison.Ordinal))
		{
			_lastValue = Value;
			await JS.InvokeVoidAsync(SET_VALUE, _id, Value);
		}
	}

	protected override async Task OnParametersSetAsync()
	{
		// Parameter changes before the first render are already included in the init config.
		if (!_initialised)
		{
			return;
		}

		if (!string.Equals(Value, _lastValue, StringComparison.Ordinal))
		{
			_lastValue = Value;
			await JS.InvokeVoidAsync(SET_VALUE, _id, Value);
		}

		if (Enabled != _lastEnabled)
		{
			_lastEnabled = Enabled;
			await JS.InvokeVoidAsync(SET_ENABLED, _id, Enabled);
		}
	}

	/// <summary>
	/// Destroy may fail once the JS runtime has gone; the reference is still disposed so the
	/// component can be collected.
	/// </summary>
	async ValueTask IAsyncDisposable.DisposeAsync()
	{
		try
		{
			await JS.InvokeVoidAsync(DESTROY, _id);
		}
		catch (JSDisconnectedException) { }
		catch (ObjectDisposedException) { }
		_dotNetRef?.Dispose();
	}
}

/*
 * Supplies a component type and two parameter dictionaries, in the shape DynamicComponent takes,
 * for rendering ValueFormControl twice: once for the range minimum and once for its maximum. The
 * two dictionaries differ only in IsMinKey.
 */
using System.Text.Json;
using System.Text.Json.Nodes;

using BlazorMonaco;

using HtmlAgilityPack;

using Microsoft.AspNetCore.Components;

using Newtonsoft.Json;

using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.IManWebUI.Blazor.Store;
using Pelrobex.IManWebUI.Blazor.Store.KeyLookupsState;

using Pelrobex.Data.Model.Lookups;

using Syncfusion.Blazor.RichTextEditor;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.ValidationControls;

public partial class RangeValueFormControl : ComponentBase
{
	[Parameter]
	public ControlValueType ControlValueType { get; set; }
	[Parameter]
	public int KeyId { get; set; }
	[Parameter]
	public LookupKeyDto LookupKey { get; set; }
	[Parameter]
	public LookupKeyDefinitionDto LookupKeyDefinition { get; set; }
	/// <summary>
	/// A new dictionary is built on every read, so changes to LookupKey, KeyId or
	/// LookupKeyDefinition reach the next render. The keys come from nameof, so they follow any
	/// renamed parameter.
	/// </summary>
	protected Dictionary<string, object> MinComponentParameters => BoundParameters(true);
	protected Dictionary<string, object> MaxComponentParameters => BoundParameters(false);
	/// <summary>
	/// The key goes first, as ValueFormControl takes KeyId and the definition from it.
	/// </summary>
	private Dictionary<string, object> BoundParameters(bool isMinKey) => new Dictionary<string, object>
	{
		{ nameof(LookupKey), LookupKey }, { nameof(KeyId), KeyId }, { nameof(LookupKeyDefinition), LookupKeyDefinition },
		{ nameof(ValueFormControl.IsMinKey), isMinKey }
	};
	ControlValueType valueType;
	int keyId;
	LookupKeyDto lookupKey;
	LookupKeyDefinitionDto lookupKeyDefinition;

	protected Type ComponentType => typeof(ValueFormControl);
}

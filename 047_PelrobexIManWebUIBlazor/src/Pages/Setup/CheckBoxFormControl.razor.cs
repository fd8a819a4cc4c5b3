/*
 * Code-behind for a checkbox form control. It takes a key id, a lookup key and its definition as
 * parameters, each kept in a backing field with no further logic.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
	public partial class CheckBoxFormControl : ComponentBase
	{
		private int _keyId;
		private LookupKeyDto _lookupKey;
		private LookupKeyDefinitionDto _lookupKeyDefinition;

		[Parameter] public int KeyId {
			get => _keyId;
			set => _keyId = value;
		}
		[Parameter] public LookupKeyDto LookupKey {
			get => _lookupKey;
			set => _lookupKey = value;
		}
		[Parameter] public LookupKeyDefinitionDto LookupKeyDefinition {
			get => _lookupKeyDefinition;
			set => _lookupKeyDefinition = value;
		}

		protected bool Value { get; set; }
	}
}

using Fluxor;
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// Fluxor feature state for the lookup edit screen.
/// </summary>
[FeatureState]
public partial class EditState
{
	/// <summary>
	/// Upper bound on the number of key definition levels.
	/// </summary>
	private const int MAX_KEY_DEFINITIONS = 6;
	private readonly bool _isLoading;
	private readonly int _addNewLookupKeyId;
	private int _editDepth;
	private readonly LookupKeyDefinitionDto _entryDefinition;
	private readonly IEnumerable<LookupKeyDefinitionDto> _keyDefinitions;
	/// <summary>
	/// Arrays of value definitions, one collection per element.
	/// </summary>
	private readonly IEnumerable<LookupKeyDefinitionDto>[] _lookupValueDefinitions;
	private readonly IEnumerable<LookupKeyDto> _lookupKeys;
	private readonly List<LookupKeyBatchUpdateEntryDto> _pendingUpdates;

	public EditState(bool isLoading, int addNewLookupKeyId, LookupKeyDefinitionDto entryDefinition, IEnumerable<LookupKeyDefinitionDto> keyDefinitions, IEnumerable<LookupKeyDefinitionDto>[] lookupValueDefinitions, IEnumerable<LookupKeyDto> lookupKeys, List<LookupKeyBatchUpdateEntryDto> pendingUpdates)
	{
	    _isLoading = isLoading;
	    _addNewLookupKeyId = addNewLookupKeyId;
	    _entryDefinition = entryDefinition;
	    _keyDefinitions = keyDefinitions;
	    _lookupValueDefinitions = lookupValueDefinitions;
	    _lookupKeys = lookupKeys;
	    _pendingUpdates = pendingUpdates;
	}

	/// <summary>The store's initial state: nothing loaded, no definitions, keys or pending updates.</summary>
	private EditState() : this(false, 0, null, Enumerable.Empty<LookupKeyDefinitionDto>(),
		Enumerable.Range(0, MAX_KEY_DEFINITIONS).Select(_ => Enumerable.Empty<LookupKeyDefinitionDto>()).ToArray(),
		Enumerable.Empty<LookupKeyDto>(), new List<LookupKeyBatchUpdateEntryDto>())
	{
	}

	internal static IEnumerable<LookupKeyDefinitionDto>[] EmptyLookupValueArray { get; }

	public bool IsLoading => _isLoading;
	public int EditDepth => _editDepth;
	public bool HasChanges { get; init; }
	public int AddNewLookupKeyId { get; set; }
	public string LookupId { get; init; }

	public LookupKeyDefinitionDto EntryDefinition => _entryDefinition;
	public IEnumerable<LookupKeyDefinitionDto> KeyDefinitions => _keyDefinitions;
	public IEnumerable<LookupKeyDefinitionDto>[] LookupValueDefinitions => _lookupValueDefinitions;
	public IEnumerable<LookupKeyDto> LookupKeys => _lookupKeys;

	/// <summary>
	/// The same list instance is sent as the batch entries when keys are saved.
	/// </summary>
	public List<LookupKeyBatchUpdateEntryDto> PendingUpdates => _pendingUpdates;

	/// <summary>
	/// Context values sent with both key fetches and key saves.
	/// </summary>
	public string[] Context { get; init; } = [];

	/// <summary>
	/// The path down to the key tier: the lookup, the selected values, then the key names of the key tier's
	/// definitions, padded so that six key columns follow any depth.
	/// </summary>
	public string[] EditContext => Context.Prepend(LookupId).Concat(KeyDefinitions.Select(d => d.KeyName ?? string.Empty))
		.Concat(Enumerable.Repeat(string.Empty, MAX_KEY_DEFINITIONS)).ToArray();

	/// <summary>The initial state (what the store starts from and returns to when the page is left).</summary>
	internal static EditState Initial => new();

	/// <summary>A copy with the given members changed.</summary>
	internal EditState With(bool? isLoading = null, int? editDepth = null, IEnumerable<LookupKeyDefinitionDto> keyDefinitions = null,
		IEnumerable<LookupKeyDefinitionDto>[] lookupValueDefinitions = null, IEnumerable<LookupKeyDto> lookupKeys = null,
		List<LookupKeyBatchUpdateEntryDto> pendingUpdates = null, bool? hasChanges = null, string[] context = null) =>
		new(isLoading ?? _isLoading, _addNewLookupKeyId, _entryDefinition, keyDefinitions ?? _keyDefinitions,
			lookupValueDefinitions ?? _lookupValueDefinitions, lookupKeys ?? _lookupKeys, pendingUpdates ?? _pendingUpdates)
		{
			LookupId = LookupId, Context = context ?? Context, HasChanges = hasChanges ?? HasChanges,
			_editDepth = editDepth ?? _editDepth
		};
}

using System.Collections.Generic ;
using System.Linq ;
using System.Text.Json ;
using System.Text.Json.Serialization ;
using System.Runtime.CompilerServices ;
using Pelrobex.Data.Model.Lookups ;
using System.Globalization ;
using System.Resources ;
using System.Threading.Tasks ;
using System ;
using Pelrobex.Chat.Tools.Clients ;
using Pelrobex.Resources ;

namespace Pelrobex.Chat.Tools.Tools ;

public class LookupTableTools
{
  /// <summary>
  /// Definition of a custom field to declare on a new lookup table - the name becomes the lookup
  /// column header, the type is the column's declared type.
  /// </summary>
  private readonly struct FieldDefinition ( string name , DynamicFieldType type )
  {
    public string Name { get ; } = name ;

    public DynamicFieldType Type { get ; } = type ;
  }

  /// <summary>
  /// Raw JSON shape of one field definition, bound from the <c>fieldsJson</c> argument of
  /// <see cref="LookupTableTools.CreateLookupTable"/> before validation and slot assignment.
  /// </summary>
  private sealed class RawFieldDefinition
  {
    public string Name { get; set; }
    public string Type { get; set; }
  }

  /// <summary>
  /// Resolved position of an enabled field on a lookup table - the 1-based <c>FldNN</c> slot,
  /// its header name and its type.
  /// </summary>
  private readonly struct FieldSlot ( int slot , string name , DynamicFieldType type )
  {
    public int Slot { get ; } = slot ;

    public string Name { get ; } = name ;

    public DynamicFieldType Type { get ; } = type ;
  }

  /// <summary>
    /// Maximum number of custom fields a lookup table has - the twenty <c>Fld01</c>..<c>Fld20</c> slots.
    /// </summary>
  private const int                           MAX_FIELDS          = 20 ;
  /// <summary>
    /// Shared JSON options for the field-list arguments - case-insensitive matching on the LLM's property names.
    /// </summary>
  private static readonly JsonSerializerOptions SERIALISER_OPTIONS  = new() { PropertyNameCaseInsensitive = true } ;
  /// <summary>
    /// Canonical name and accepted aliases for each field type - the canonical name is
    /// what gets reported to the LLM, the aliases are what it may supply as well.
    /// </summary>
  private static readonly Dictionary<DynamicFieldType, FieldTypeNames> FIELD_TYPE_NAMES = new()
  {
    [ DynamicFieldType.eStringFld ]  = new FieldTypeNames ( "string", "text" ) ,
    [ DynamicFieldType.eNumericFld ]  = new FieldTypeNames ( "number", "numeric", "decimal", "int", "integer" ) ,
    [ DynamicFieldType.eDateTime ]    = new FieldTypeNames ( "date", "datetime" ) ,
    [ DynamicFieldType.eCheckBox ] = new FieldTypeNames ( "boolean", "bool", "checkbox" ),
  } ;
  private readonly IEntityPersistenceLookupTableClient _tableClient ;
  private readonly IEntityPersistenceLookupEntryClient _entryClient ;

  /// <summary>
    /// Canonical name and accepted aliases for one <see cref="DynamicFieldType"/>.
    /// </summary>
  private sealed record FieldTypeNames ( string Canonical, params string[] Aliases ) ;
  /// <summary>
    /// Case-insensitive index from every accepted type name - the canonical name and each alias -
    /// to its <see cref="DynamicFieldType"/>.
    /// </summary>
  private static readonly Dictionary<string, DynamicFieldType> FIELD_TYPES_BY_NAME = IndexFieldTypeNames() ;

  public LookupTableTools ( IEntityPersistenceLookupTableClient tableClient , IEntityPersistenceLookupEntryClient entryClient )
  {
    _tableClient = tableClient ;
    _entryClient = entryClient ;
  }

  public async Task<string> ListLookupTables ()
  {
    var tables = await _tableClient.ListAsync () ;
    // Only header names are listed here; GetLookupTable gives slots and types.
    var result = tables.Select ( t => new

      {
        id      = t.LookupId ,
        name    = t.Description ,
        fields = EnabledFields ( t ).Select ( f => f.Name ).ToArray () ,
      } ).ToArray () ;

    return JsonSerializer.Serialize ( result ) ;
  }

  public async Task<string> GetLookupTable ( string lookupTableId )
  {
    if ( string.IsNullOrWhiteSpace ( lookupTableId ) )
    {
      return ToolError.Json ( "lookupTableId must be non-empty." ) ;
    }

    try
    {
      var table = await _tableClient.GetAsync ( lookupTableId ) ;
      // A returned record with an empty LookupId is treated as not found as well as a null one.
      if ( table == null || string.IsNullOrEmpty ( table.LookupId ) )
      {
        return ToolError.Json ( $"Lookup table '{lookupTableId}' not found. List the available ids with ListLookupTables." ) ;
      }

      var result = new
      {
        id = table.LookupId , name = table.Description , lookupValueLabel = table.LookupValueLabel , showKey = table.ShowKey ,
        fields = EnabledFields ( table ).Select ( f => new { slot = f.Slot , name = f.Name , type = DescribeType ( f.Type ) } ).ToArray () ,
      } ;

      return JsonSerializer.Serialize ( result ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  public async Task<string> CreateLookupTable ( string lookupId, string description, string? fieldsJson=null, string? lookupValueLabel=null, bool showKey=false )
  {
    if ( string.IsNullOrWhiteSpace ( lookupId ) )
    {
      return ToolError.Json ( "lookupId must be non-empty." ) ;
    }

    // The ?? stops at the first problem, so an id problem hides any description problem until the
    // id is corrected.
    var idOrDescriptionProblem = SetupIdPolicy.Check ( lookupId , "lookupId" ) ?? SetupIdPolicy.CheckDescription ( description ) ;
    if ( idOrDescriptionProblem != null ) return idOrDescriptionProblem ;

    var parseProblem = TryParseFieldDefinitions ( fieldsJson , out var fields ) ;
    if ( parseProblem != null ) return parseProblem ;

    var existingTables = await _tableClient.ListAsync () ;
    // The clash check compares ids case-insensitively against the trimmed id, so "Regions" and "
    // regions " count as the same table. The list and the later write are separate calls, so a
    // table created in between is not caught here.
    var clash = existingTables.FirstOrDefault ( t => string.Equals ( t.LookupId , lookupId.Trim () , StringComparison.OrdinalIgnoreCase ) ) ;
    if ( clash != null )
    {
      return ToolError.Json ( $"Lookup table '{lookupId.Trim ()}' already exists. Use a different id, or maintain it with AddOrUpdateLookupEntry / DeleteLookupTable." ) ;
    }

    // A freshly constructed DTO carries no server defaults, so the column slots and properties
    // the call does not name must be initialised explicitly before the single write.
    var dto = new LookupTableDto
    {
      LookupId          = lookupId.Trim () ,
      Description       = description ?? string.Empty ,
      LookupValueLabel  = lookupValueLabel ?? string.Empty ,
      ShowKey           = showKey ,
    } ;

    // Must run before ApplyFieldDefinition, since it resets every slot to disabled and would wipe
    // any field applied earlier.
    InitialiseFieldSlots ( dto ) ;

    // Fields fill slots in declaration order from Fld01, so three definitions occupy Fld01..Fld03;
    // the twenty-field cap in TryParseFieldDefinitions keeps index + 1 within 1..20.
    for ( var index = 0 ; index < fields.Count ; index++ )
    {
      ApplyFieldDefinition ( dto , index + 1 , fields[ index ].Name , fields[ index ].Type ) ;
    }

    try
    {
      var created = await _tableClient.AddOrUpdateAsync ( dto ) ;
      var result = new
      {
        id     = created.LookupId ,
        name   = created.Description ,
        fields = EnabledFields ( created ).Select ( f => new { slot = f.Slot , name = f.Name , type = DescribeType ( f.Type ) } ).ToArray () ,
        added  = true ,
      } ;
      return JsonSerializer.Serialize ( result ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  public async Task<string> DeleteLookupTable ( string lookupTableId )
  {
    if ( string.IsNullOrWhiteSpace ( lookupTableId ) )
    {
      return ToolError.Json ( "lookupTableId must be non-empty." ) ;
    }

    try
    {
      var removed = await _tableClient.DeleteAsync ( lookupTableId.Trim () ) ;
      // The same flag is reported as both deleted and changed, so false means nothing was removed.
      return JsonSerializer.Serialize ( new { lookupTableId = lookupTableId.Trim () , deleted = removed , changed = removed } ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  public async Task<string> ListLookupEntries ( string lookupTableId )
  {
    if ( string.IsNullOrWhiteSpace ( lookupTableId ) )
    {
      return ToolError.Json ( "lookupTableId must be non-empty." ) ;
    }

    try
    {
      var entries = await _entryClient.ListAsync ( lookupTableId.Trim () ) ;
      var result = entries.Select ( e => new

        {
          key = e.LookupKey ,
          value = e.LookupResult ,
          description = e.Description ,
          fields = NonEmptyEntrySlots ( e ) ,
        } ).ToArray () ;

      return JsonSerializer.Serialize ( result ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  public async Task<string> AddOrUpdateLookupEntry ( string lookupTableId, string lookupKey, string lookupResult, string? description=null, string? fieldsJson=null )
  {
    if ( string.IsNullOrWhiteSpace ( lookupTableId ) )
    {
      return ToolError.Json ( "lookupTableId must be non-empty." ) ;
    }

    if ( string.IsNullOrWhiteSpace ( lookupKey ) )
    {
      return ToolError.Json ( "lookupKey must be non-empty." ) ;
    }

    var fieldsProblem = TryParseFieldValues ( fieldsJson , out var fieldValues ) ;
    if ( fieldsProblem != null ) return fieldsProblem ;

    var tables = await _tableClient.ListAsync () ;
    // The table is found through the full list with a case-insensitive match, and entry.LookupId
    // then takes the stored casing rather than the caller's.
    var table = tables.FirstOrDefault ( t => string.Equals ( t.LookupId , lookupTableId.Trim () , StringComparison.OrdinalIgnoreCase ) ) ;
    if ( table == null )
    {
      return ToolError.Json ( $"Lookup table '{lookupTableId.Trim ()}' not found. Create it first with CreateLookupTable, or list ids with ListLookupTables." ) ;
    }

    // A freshly constructed DTO carries no defaults either - every FldNN slot the call does not
    // name is taken from the existing entry, if there is one, and otherwise stays unset.
    var entry = new LookupEntryDto
    {
      LookupId     = table.LookupId ,
      LookupKey    = lookupKey.Trim () ,
      LookupResult = lookupResult ?? string.Empty ,
      Description  = description ?? string.Empty ,
    } ;

    var existing = ( await _entryClient.ListAsync ( table.LookupId ) ).FirstOrDefault ( e => string.Equals ( e.LookupKey , entry.LookupKey , StringComparison.Ordinal ) ) ;
    if ( existing != null )
    {
      if ( description == null ) entry.Description = existing.Description ;
      foreach ( var stored in NonEmptyEntrySlots ( existing ) ) typeof ( LookupEntryDto ).GetProperty ( stored.Key )?.SetValue ( entry , stored.Value ) ;
    }

    // Without fieldsJson no FldNN is changed, so an update through AddOrUpdateAsync keeps the
    // stored slot values.
    if ( fieldValues.Count > 0 )
    {
      var fields = EnabledFields ( table ) ;
      foreach ( var pair in fieldValues )
      {
        // If two enabled slots share a header name (case-insensitively), only the lower slot is
        // ever written here.
        var field = fields.FirstOrDefault ( f => string.Equals ( f.Name , pair.Key , StringComparison.OrdinalIgnoreCase ) ) ;
        // FieldSlot is a struct, so FirstOrDefault yields a default with Slot 0 when no name
        // matches; real slots run 1..20, which makes 0 a safe "not found" marker.
        if ( field.Slot == 0 )
        {
          var names = fields.Count == 0 ? "(none)" : string.Join ( ", " , fields.Select ( f => f.Name ) ) ;
          return ToolError.Json ( $"Unknown field '{pair.Key}' for lookup table '{table.LookupId}'. Valid fields: {names}." ) ;
        }

        SetEntryField ( entry , field.Slot , pair.Value ) ;
      }
    }

    try
    {
      var written = await _entryClient.AddOrUpdateAsync ( entry ) ;
      var result = new
      {
        lookupTableId = written.LookupId ,
        lookupKey     = written.LookupKey ,
        value         = written.LookupResult ,
        added         = true ,
      } ;
      return JsonSerializer.Serialize ( result ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  public async Task<string> DeleteLookupEntry ( string lookupTableId, string lookupKey )
  {
    if ( string.IsNullOrWhiteSpace ( lookupTableId ) )
    {
      return ToolError.Json ( "lookupTableId must be non-empty." ) ;
    }

    if ( string.IsNullOrWhiteSpace ( lookupKey ) )
    {
      return ToolError.Json ( "lookupKey must be non-empty." ) ;
    }

    try
    {
      var removed = await _entryClient.DeleteAsync ( lookupTableId.Trim () , lookupKey.Trim () ) ;
      return JsonSerializer.Serialize ( new { lookupTableId = lookupTableId.Trim () , lookupKey = lookupKey.Trim () , deleted = removed , changed = removed } ) ;
    }
    catch (Exception ex)
    {
      return ToolError.Json ( ex.Message ) ;
    }
  }

  /// <summary>
    /// Parses the new table's field list into name/type definitions, in declaration order -
    /// <c>null</c> when nothing was supplied (no custom columns), or a message once it is not
    /// a JSON array of <c>{ name, type }</c> objects, names an empty header, carries an
    /// unknown type, or exceeds the twenty available slots.
    /// </summary>
  private static string? TryParseFieldDefinitions ( string? fieldsJson, out List<FieldDefinition> fields )
  {
    fields = new List<FieldDefinition> () ;
    if ( string.IsNullOrWhiteSpace ( fieldsJson ) )
    {
      return null ;
    }

    List<RawFieldDefinition>? raw ;
    try
    {
      raw = JsonSerializer.Deserialize<List<RawFieldDefinition>> ( fieldsJson , SERIALISER_OPTIONS ) ;
    }
    catch (JsonException)
    {
      return ToolError.Json ( "fieldsJson must be a JSON array of {name, type} objects, e.g. [{\"name\":\"Region\",\"type\":\"string\"}]." ) ;
    }

    // The literal JSON null deserialises to null and is treated like an omitted list: a table with
    // no custom columns.
    if ( raw == null ) return null ;

    // Checked before the per-item loop, so 21 entries are rejected even if some of them would also
    // fail name or type checks.
    if ( raw.Count > MAX_FIELDS )
    {
      return ToolError.Json ( $"A lookup table allows at most {MAX_FIELDS} custom fields; {raw.Count} were supplied." ) ;
    }

    foreach ( var item in raw )
    {
      if ( string.IsNullOrWhiteSpace ( item.Name ) )
      {
        return ToolError.Json ( "Every field needs a non-empty name." ) ;
      }

      if ( !TryParseFieldType ( item.Type , out var fieldType ) )
      {
        return ToolError.Json ( $"Unknown field type '{item.Type}' for field '{item.Name}'. Use one of: string, number, date, boolean." ) ;
      }

      // Only the name is trimmed here; duplicate names are not rejected and each takes its own
      // slot.
      fields.Add ( new FieldDefinition ( item.Name.Trim () , fieldType ) ) ;
    }

    return null ;
  }

  /// <summary>
    /// Parses the entry's named <c>FldNN</c> values - a flat JSON object of field name to
    /// value - matching names case-insensitively once the field definitions are known from
    /// the table record, or a message once it is not such an object.
    /// </summary>
  private static string? TryParseFieldValues ( string? fieldsJson, out Dictionary<string, string> values )
  {
    values = new Dictionary<string, string> ( StringComparer.OrdinalIgnoreCase ) ;
    if ( string.IsNullOrWhiteSpace ( fieldsJson ) )
    {
      return null ;
    }

    try
    {
      // Values must be JSON strings; a number or boolean value fails deserialisation and returns
      // the format error below.
      var map = JsonSerializer.Deserialize<Dictionary<string, string>> ( fieldsJson , SERIALISER_OPTIONS ) ;
      if ( map != null )
      {
        // Copying into the case-insensitive dictionary folds keys that differ only in case, and
        // the last such key wins.
        foreach ( var pair in map ) values[ pair.Key ] = pair.Value ;
      }
    }
    catch (JsonException)
    {
      return ToolError.Json ( "fieldsJson must be a JSON object of field-name to value, e.g. {\"Region\":\"North\"}." ) ;
    }

    return null ;
  }

  /// <summary>
    /// Resolves a type name sent by the LLM - canonical, any alias, of either case - to the
    /// corresponding <see cref="DynamicFieldType"/>.
    /// </summary>
  private static bool TryParseFieldType ( string raw, out DynamicFieldType type )
  {
    type = DynamicFieldType.eStringFld ;

    // A missing or blank type is accepted as String rather than rejected, so { "name": "Region" }
    // alone declares a text column.
    if ( string.IsNullOrWhiteSpace ( raw ) )
    {
      return true ;
    }

    if ( !FIELD_TYPES_BY_NAME.TryGetValue ( raw.Trim ().ToLowerInvariant () , out var found ) )
    {
      return false ;
    }

    type = found ;
    return true ;
  }

  private static string DescribeType ( DynamicFieldType type )
  {
    // Types without an entry in FIELD_TYPE_NAMES are reported by their enum name.
    return FIELD_TYPE_NAMES.TryGetValue ( type , out var names ) ? names.Canonical : type.ToString () ;
  }

  private static Dictionary<string, DynamicFieldType> IndexFieldTypeNames ()
  {
    // Keys are stored as written (all lower case) with no comparer, so lookups match
    // case-insensitively only because TryParseFieldType lower-cases the input first; a mixed-case
    // alias here would never match.
    var index = new Dictionary<string, DynamicFieldType> () ;
    foreach ( var pair in FIELD_TYPE_NAMES )
    {
      index[ pair.Value.Canonical ] = pair.Key ;
      // Later entries overwrite earlier ones, so an alias shared by two types maps to whichever
      // type comes last in FIELD_TYPE_NAMES; canonical names and aliases must stay unique across
      // types.
      foreach ( var alias in pair.Value.Aliases ) index[ alias ] = pair.Key ;
    }

    return index ;
  }

  /// <summary>
    /// Sets every one of the twenty column slots to its disabled, empty state on a freshly
    /// constructed table DTO, so a created table carries explicit values for all eighty
    /// column properties.
    /// </summary>
  private static void InitialiseFieldSlots ( LookupTableDto dto )
  {
    for ( var slot = 1 ; slot <= MAX_FIELDS ; slot++ )
    {
      SetSlotProperty ( dto , slot , "Enabled" , false ) ;
      SetSlotProperty ( dto , slot , "Name" , string.Empty ) ;
      SetSlotProperty ( dto , slot , "Type" , DynamicFieldType.eStringFld ) ;
      SetSlotProperty ( dto , slot , "Def" , string.Empty ) ;
    }
  }

  /// <summary>
    /// Enables a slot for a declared field and records its header name and type.
    /// </summary>
  private static void ApplyFieldDefinition ( LookupTableDto dto, int slot, string name, DynamicFieldType type )
  {
    SetSlotProperty ( dto , slot , "Enabled" , true ) ;
    SetSlotProperty ( dto , slot , "Name" , name ) ;
    SetSlotProperty ( dto , slot , "Type" , type ) ;
  }

  /// <summary>
    /// The enabled field slots of a lookup table, in slot order - the column headers reported
    /// to the LLM and the names accepted by AddOrUpdateLookupEntry's fieldsJson.
    /// </summary>
  private static List<FieldSlot> EnabledFields ( LookupTableDto dto )
  {
    var fields = new List<FieldSlot> () ;
    for ( var slot = 1 ; slot <= MAX_FIELDS ; slot++ )
    {
      // A missing or non-bool Enabled property counts as disabled, so a DTO lacking a slot's
      // properties simply reports fewer fields.
      var enabled = GetSlotProperty ( dto , slot , "Enabled" ) is bool b && b ;
      if ( !enabled ) continue ;

      var name = GetSlotProperty ( dto , slot , "Name" ) as string ?? string.Empty ;
      // An unreadable type falls back to String, matching the default used in TryParseFieldType.
      var type = GetSlotProperty ( dto , slot , "Type" ) is DynamicFieldType t ? t : DynamicFieldType.eStringFld ;

      fields.Add ( new FieldSlot ( slot , name , type ) ) ;
    }

    return fields ;
  }

  /// <summary>
    /// Populated <c>FldNN</c> values of an entry, keyed by the slot column name, empty slots
    /// omitted.
    /// </summary>
  private static Dictionary<string, string> NonEmptyEntrySlots ( LookupEntryDto entry )
  {
    var values = new Dictionary<string, string> () ;
    for ( var slot = 1 ; slot <= MAX_FIELDS ; slot++ )
    {
      // "D2" with invariant culture zero-pads the slot, so slot 7 gives "Fld07"; property names
      // depend on this exact format.
      var propertyName = "Fld" + slot.ToString ( "D2" , CultureInfo.InvariantCulture ) ;
      // A missing property reads as empty and is omitted, as is any empty value.
      var value = typeof ( LookupEntryDto ).GetProperty ( propertyName )?.GetValue ( entry ) as string ?? string.Empty ;
      if ( !string.IsNullOrEmpty ( value ) ) values[ propertyName ] = value ;
    }

    return values ;
  }

  /// <summary>
    /// Writes a supplied value into the entry's <c>FldNN</c> column for a slot resolved from
    /// the table record.
    /// </summary>
  private static void SetEntryField ( LookupEntryDto entry, int slot, string value )
  {
    var propertyName = "Fld" + slot.ToString ( "D2" , CultureInfo.InvariantCulture ) ;
    // A null value is stored as an empty string. If the property is missing, the write is silently
    // skipped.
    typeof ( LookupEntryDto ).GetProperty ( propertyName )?.SetValue ( entry , value ?? string.Empty ) ;
  }

  private static void SetSlotProperty ( LookupTableDto dto, int slot, string suffix, object value )
  {
    var propertyName = "Fld" + slot.ToString ( "D2" , CultureInfo.InvariantCulture ) + suffix ;
    // Property names are built as FldNN plus a suffix, e.g. slot 3 with "Type" gives "Fld03Type";
    // a missing property is skipped without error.
    typeof ( LookupTableDto ).GetProperty ( propertyName )?.SetValue ( dto , value ) ;
  }

  private static object? GetSlotProperty ( LookupTableDto dto, int slot, string suffix )
  {
    var propertyName = "Fld" + slot.ToString ( "D2" , CultureInfo.InvariantCulture ) + suffix ;
    return typeof ( LookupTableDto ).GetProperty ( propertyName )?.GetValue ( dto ) ;
  }
}

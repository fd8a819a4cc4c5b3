/*
 * Messages for loading and saving a field map, keyed by transform hash. A load request is answered
 * by a success message holding a FieldMapDto or a failure message holding an error. An update
 * sends only the edited record list, not a whole DTO. The updated message returns the saved
 * FieldMapDto together with a list of child transform hashes. All values are set in the
 * constructors and exposed as read-only properties.
 */
using System.Collections.Generic;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.FieldMapUseCase;

public class LoadFieldMapAction
{
    private readonly string _transformHash;

    /// <summary>
    /// Only the hash is carried, with no check on its value.
    /// </summary>
    public LoadFieldMapAction(string transformHash)
    {
        _transformHash = transformHash;
    }

    public string TransformHash => _transformHash;
}

public class LoadFieldMapSuccessAction
{
    private readonly string _transformHash;
    private readonly FieldMapDto _fieldMap;

    /// <summary>
    /// Completed load, pairing the hash with the DTO that was fetched.
    /// </summary>
    public LoadFieldMapSuccessAction(string transformHash, FieldMapDto fieldMap)
    {
        _transformHash = transformHash;
        _fieldMap = fieldMap;
    }

    public string TransformHash => _transformHash;
    public FieldMapDto FieldMap => _fieldMap;
}

public class LoadFieldMapFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    /// <summary>
    /// Failed load. The error text is stored without any check.
    /// </summary>
    public LoadFieldMapFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

public class UpdateFieldMapAction
{
    private readonly string _transformHash;
    private readonly List<FieldMapRecordDto> _records;

    /// <summary>
    /// The list is a reference type and is kept as passed, so any change the caller makes to it
    /// later is visible through Records.
    /// </summary>
    public UpdateFieldMapAction(string transformHash, List<FieldMapRecordDto> records)
    {
        _transformHash = transformHash;
        _records = records;
    }

    public string TransformHash => _transformHash;
    public List<FieldMapRecordDto> Records => _records;
}

public class FieldMapUpdatedAction
{
    private readonly string _transformHash;
    private readonly FieldMapDto _fieldMap;
    private readonly IReadOnlyList<string> _childTransformHashes;

    /// <summary>
    /// Successful save. Besides the saved map, it lists the hashes of child transforms tied to this
    /// one. None of the arguments is checked for null, so the list may be null or empty.
    /// </summary>
    public FieldMapUpdatedAction(string transformHash, FieldMapDto fieldMap, IReadOnlyList<string> childTransformHashes)
    {
        _transformHash = transformHash;
        _fieldMap = fieldMap;
        _childTransformHashes = childTransformHashes;
    }

    public string TransformHash => _transformHash;
    public FieldMapDto FieldMap => _fieldMap;
    public IReadOnlyList<string> ChildTransformHashes => _childTransformHashes;
}

/// <summary>
/// Failed save, holding only the hash and the error text.
/// </summary>
public class FieldMapSaveFailureAction
{
    private readonly string _transformHash;
    private readonly string _errorMessage;

    public FieldMapSaveFailureAction(string transformHash, string errorMessage)
    {
        _transformHash = transformHash;
        _errorMessage = errorMessage;
    }

    public string TransformHash => _transformHash;
    public string ErrorMessage => _errorMessage;
}

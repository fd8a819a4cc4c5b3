/*
 * Message classes, each holding the transform hash it applies to plus a payload, exposed through
 * get-only properties set from the primary constructor. Some carry requests (system ids, an import
 * id, option values, a record check state) and others carry returned data (a setup DTO, a system
 * list, an error message).
 */
using Pelrobex.JobDefinition.Model.CustomReader;

namespace Pelrobex.IManWebUI.Blazor.Store.CustomReaderUseCase;

public class LoadCustomReaderSetupAction(string transformHash)
{
    public string TransformHash { get; } = transformHash;
}

/// <summary>
/// SystemIds keeps the caller's list reference, so later changes to that list show through this
/// action.
/// </summary>
public class SetCustomReaderSystemsAction(string transformHash, List<string> systemIds)
{
    public string TransformHash { get; } = transformHash;

    public List<string> SystemIds { get; } = systemIds;
}

public class SetCustomReaderImportAction(string transformHash, string importId)
{
    public string TransformHash { get; } = transformHash;

    public string ImportId { get; } = importId;
}

public class RefreshCustomReaderMetadataAction(string transformHash)
{
    public string TransformHash { get; } = transformHash;
}

/// <summary>
/// Values keeps the caller's dictionary reference rather than copying it.
/// </summary>
public class UpdateCustomReaderOptionsAction(string transformHash, Dictionary<string, string> values)
{
    public string TransformHash { get; } = transformHash;

    public Dictionary<string, string> Values { get; } = values;
}

/// <summary>
/// IsChecked carries the new check state of the record named by RecordId.
/// </summary>
public class ToggleCustomReaderRecordAction(string transformHash, string recordId, bool isChecked)
{
    public string TransformHash { get; } = transformHash;

    public string RecordId { get; } = recordId;

    public bool IsChecked { get; } = isChecked;
}

public class CustomReaderSetupReceivedAction(string transformHash, CustomReaderSetupDto setup)
{
    public string TransformHash { get; } = transformHash;

    public CustomReaderSetupDto Setup { get; } = setup;
}

/// <summary>
/// ErrorMessage is passed through as given; nothing here checks for null or empty text.
/// </summary>
public class CustomReaderFailureAction(string transformHash, string errorMessage)
{
    public string TransformHash { get; } = transformHash;

    public string ErrorMessage { get; } = errorMessage;
}

public class RefreshCustomReaderSystemsAction(string transformHash)
{
    public string TransformHash { get; } = transformHash;
}

public class CustomReaderSystemsRefreshedAction(string transformHash, List<CustomReaderSystemDto> systems)
{
    public string TransformHash { get; } = transformHash;

    public List<CustomReaderSystemDto> Systems { get; } = systems;
}

namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// Compact per-field view of an import schema.
/// </summary>
/// <param name="Id">The field's identifier.</param>
/// <param name="Description">One-line human description of what the field captures.</param>
/// <param name="Group">The grouping label of the field.</param>
/// <param name="FieldType">Declared value type.</param>
/// <param name="IsWriteBack">True when the field is a write-back field.</param>
public record ImportSchemaField(
    string Id,
    string Description,
    string Group,
    string FieldType,
    bool IsWriteBack);

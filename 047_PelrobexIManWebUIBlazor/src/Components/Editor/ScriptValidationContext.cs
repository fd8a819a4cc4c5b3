namespace Pelrobex.IManWebUI.Blazor.Components.Editor;

/// <summary>
/// Where a script being edited belongs: the transform and record whose fields it may name, and
/// the field being renamed, so the syntax check and the field completions can resolve references.
/// </summary>
public class ScriptValidationContext
{
    public string? TransformHash { get; set; }

    public string? RecordId { get; set; }

    public string? ExistingField { get; set; }

    public string? RenamedField { get; set; }

    /// <summary>The field map the script is written for, when it belongs to one.</summary>
    public object? FieldMap { get; set; }
}

/// <summary>
/// A problem shown in the editor, in the shape of Monaco's marker data (one-based positions).
/// </summary>
public class ScriptMarker
{
    public int StartLineNumber { get; set; }

    public int StartColumn { get; set; }

    public int EndLineNumber { get; set; }

    public int EndColumn { get; set; }

    public string? Message { get; set; }

    /// <summary>Monaco's MarkerSeverity: 8 error, 4 warning, 2 info.</summary>
    public int Severity { get; set; } = 8;
}

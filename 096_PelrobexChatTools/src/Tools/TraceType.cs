namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// The trace types (TraceDataType, Connectors: see TraceArtifactWriter) that a validation's audit
/// reads from its traces.
/// </summary>
internal static class TraceType
{
    /// <summary>The audit rows a validate sends back (AuditDetail, as PreviewStreamForwarder maps them).</summary>
    public const int CallBack = 6;

    /// <summary>The header rows a transform writes per request it inspects (Header).</summary>
    public const int ProcessBlock = 7;
}

using System;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.Chat.Tools.Tools
{
    public partial class IntegrationTools
    {
        private sealed partial record SettingChange(
            Action<JobDefinitionModel> Apply,
            object? Value = null,
            string? Error = null,
            string? Warning = null)
        {
            // Sentinel for a change that cannot be applied; carries only the error.
            public static SettingChange Invalid(string error) =>
                new(null, null, error, null);
        }

        // An audit definition mutation: a delegate applied to the
        // AuditDefinitionDto, plus an error/warning.
        private sealed record AuditChange(
            Action<AuditDefinitionDto> Apply,
            string? Error,
            string? Warning = null)
        {
            /// <summary>
            /// Like SettingChange.Invalid, the result has a null Apply, so a caller must check
            /// Error before invoking Apply.
            /// </summary>
            public static AuditChange Invalid(string error) =>
                new(null, error, null);
        }

        // One entry in a tool's "fields" array.
        private sealed class FieldSpec
        {
            public string? Name { get; set; }
            /// <summary>
            /// Defaults to 0 when the entry omits a type.
            /// </summary>
            public int Type { get; set; }
            public string? Expression { get; set; }
            /// <summary>
            /// Nullable so an omitted flag can be told apart from an explicit false.
            /// </summary>
            public bool? IsExpression { get; set; }
        }
    }
}

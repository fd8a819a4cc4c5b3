// The rest of ScriptEditor (written from its callers): the editor's construction options, the parameter re-sync, the theme
// change, and the marker a syntax check gives (ScriptDiagnosticsMapper).
using BlazorMonaco.Editor;
using Pelrobex.JobDefinition.Model.ScriptEvaluator;
using Pelrobex.IManWebUI.Blazor.Services;

namespace Pelrobex.IManWebUI.Blazor.Components.Editor
{
    public partial class ScriptEditor
    {
        /// <summary>The language id that ./js/iman-vbscript.js registers.</summary>
        private const string LANGUAGE_ID = "imanvbscript";

        private StandaloneEditorConstructionOptions EditorOptions(StandaloneCodeEditor editor) => new StandaloneEditorConstructionOptions
        {
            Language = this.Language ?? LANGUAGE_ID,
            Theme = this.ThemeService.Applied == AppliedTheme.Dark ? DARK_THEME_ID : THEME_ID,
            Value = this.Value ?? string.Empty,
            ReadOnly = this.ReadOnly,
            AutomaticLayout = true
        };

        protected override System.Threading.Tasks.Task OnParametersSetAsync() => EnsureEditorAsync();

        private void OnThemeChanged() => _ = InvokeAsync(ApplyThemeAsync);

        private static string FormatDiagnostic(ScriptMarker marker) => $"Error at line {marker.StartLineNumber}, column {marker.StartColumn}.";
    }

    public static class ScriptDiagnosticsMapper
    {
        /// <summary>No marker for a passing check; else one over the rest of the error's line (line 1 when unknown).</summary>
        public static ScriptMarker ToMarker(ScriptResult result, string code)
        {
            if (result == null || result.OK)
                return null;

            var lines = (code ?? string.Empty).Split('\n');
            var line = result.Line < 1 || result.Line > lines.Length ? 1 : result.Line;
            var column = result.Column < 1 ? 1 : result.Column;
            return new ScriptMarker
            {
                StartLineNumber = line,
                StartColumn = column,
                EndLineNumber = line,
                EndColumn = System.Math.Max(column + 1, lines[line - 1].TrimEnd('\r').Length + 1),
                Message = result.Message
            };
        }
    }
}

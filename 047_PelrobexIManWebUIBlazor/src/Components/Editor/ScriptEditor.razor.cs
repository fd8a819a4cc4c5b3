using System.Collections.Generic;
using System.Threading.Tasks;
using BlazorMonaco.Editor;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Services;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Components.Editor
{
    /// <summary>
    /// Blazor editor component for IMan-VBScript.
    ///
    /// Hosts a Monaco editor (BlazorMonaco) configured with the IMan-VBScript language, theme, completion and
    /// hover providers (via <see cref="ImanMonacoInterop"/>), plus an optional live syntax-check pane that drives the
    /// shared <see cref="IScriptDiagnosticsService"/>.
    ///
    /// Two-way bindable as <c>@bind-Value</c>: change notifications are raised on every edit, or only on commit
    /// when <see cref="CommitOnBlur"/> is set.
    /// </summary>
    public partial class ScriptEditor : ComponentBase, IAsyncDisposable
    {
        // ------------------------------------------------------------------
        // THEME
        // ------------------------------------------------------------------
        //
        // Monaco's defineTheme is process-global, so we register
        // ids unique to the script editor lineage. Two themes are registered, and the component
        // switches between them on app theme changes.
        private const string THEME_ID = "imanvbscript-theme";
        private const string DARK_THEME_ID = "imanvbscript-theme-dark";

        /// <summary>
        /// Each keystroke restarts the wait, so typing with gaps under 500 ms runs a single check,
        /// 500 ms after the last edit.
        /// </summary>
        private const int DIAGNOSTICS_DEBOUNCE_MS = 500;
        private const string NO_ERRORS_MESSAGE = "No Errors Found.";

        [Inject]
        protected ImanMonacoInterop Interop { get; set; }

        [Inject]
        protected IScriptDiagnosticsService Diagnostics { get; set; }

        [Inject]
        protected IThemeService ThemeService { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public EventCallback<string> ValueChanged { get; set; }

        [Parameter]
        public string Language { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public string Height { get; set; }

        [Parameter]
        public bool ReadOnly { get; set; }

        [Parameter]
        public bool SingleLine { get; set; }

        [Parameter]
        public bool CommitOnBlur { get; set; }

        [Parameter]
        public bool EnableFieldReferences { get; set; }

        [Parameter]
        public bool WholeFunction { get; set; }

        [Parameter]
        public bool LiveDiagnostics { get; set; }

        [Parameter]
        public ScriptValidationContext ValidationContext { get; set; }

        [Parameter(CaptureUnmatchedValues = true)]
        public Dictionary<string, object> AdditionalAttributes { get; set; }

        private StandaloneCodeEditor _editor;
        /// <summary>
        /// A fresh 32-character hex suffix per instance keeps Monaco registrations separate when
        /// several editors share a page.
        /// </summary>
        private readonly string _editorId = "iman-vbscript-" + System.Guid.NewGuid().ToString("N");
        private bool _languageReady = false;
        private bool _editorInitialised = false;
        // Set true before our own SetValue calls so the ContentChanged handler can skip notifying the caller for
        // updates that originated from us. One-shot.
        private bool _suppressNextChange;

        // Last value exchanged with the caller. Compared against the editor's content to detect
        // changes since the most recent commit.
        private string _observedValue = string.Empty;

        // Snapshot of LiveDiagnostics, so a runtime toggle can be detected.
        private bool _lastLiveDiagnostics;

        private System.Threading.CancellationTokenSource _diagnosticsCts;

        // Latest verdict for the editor state - drives the diagnostic-pane footer.
        private bool _syntaxOk;
        private string _syntaxMessage;
        private async System.Threading.Tasks.Task ApplyThemeAsync()
        {
            // Theme changes before Monaco is ready are ignored; the setup path is expected to
            // apply the theme once the editor exists.
            if (!_editorInitialised)
                return;

            await this.Interop.SetEditorThemeAsync(this.ThemeService.Applied == AppliedTheme.Dark);
        }

        protected override async System.Threading.Tasks.Task OnInitializedAsync()
        {
            // Language and provider registration completes before the editor is marked ready to
            // render.
            await this.Interop.EnsureRegisteredAsync();
            this._languageReady = true;

            this.ThemeService.AppliedChanged += this.OnThemeChanged;
        }

        /// <summary>
        /// Skips SetValue when the editor already holds the bound text, so no needless change event
        /// and no suppression flag is raised.
        /// </summary>
        private async System.Threading.Tasks.Task PushValueIfChangedAsync()
        {
            var current = await this._editor.GetValue();
            if (string.Equals(current, this.Value ?? string.Empty, System.StringComparison.Ordinal))
                return;

            // Must be set before SetValue, because the change event can arrive while SetValue is
            // still awaited.
            this._suppressNextChange = true;
            await this._editor.SetValue(this.Value ?? string.Empty);
        }

        /// <summary>
        /// Completes the editor set-up once Monaco has initialised: registers the editor, applies field references and the
        /// single-line mode, pushes the bound value and runs the first diagnostics check.
        /// </summary>
        private async System.Threading.Tasks.Task ApplySingleLineAsync()
        {
            this.Interop.RegisterEditor(_editorId, this.ValidationContext);

            // Field references are only enabled when a validation context is present, since the
            // context supplies what they refer to.
            await this.Interop.SetFieldEnabledAsync(this._editorId, this.EnableFieldReferences && this.ValidationContext is not null);
            if (this.SingleLine)
                await this.Interop.ConfigureSingleLineAsync(this._editorId);

            // Set before the value push so OnContentChangedAsync is past its guard and consumes
            // the suppression flag raised by that push, rather than leaving it armed to swallow
            // the user's first edit.
            this._editorInitialised = true;
            this._lastLiveDiagnostics = this.LiveDiagnostics;
            // Recorded before pushing so the next EnsureEditorAsync sees no parameter change and
            // does not push the same value again.
            this._observedValue = this.Value ?? string.Empty;

            await PushValueIfChangedAsync();
            await RunDiagnosticsAsync(this.Value ?? string.Empty, immediate: true);
        }

        /// <summary>
        /// Re-syncs the initialised editor with the current parameters: re-registers the validation context, pushes a
        /// changed <see cref="Value"/> and applies a changed <see cref="LiveDiagnostics"/> toggle.
        /// </summary>
        private async System.Threading.Tasks.Task EnsureEditorAsync()
        {
            if (!this._editorInitialised)
                return;

            this.Interop.RegisterEditor(_editorId, this.ValidationContext);
            var current = this.Value ?? string.Empty;
            // Compared against the last exchanged value rather than the editor text, so a
            // re-render that still carries an old Value does not overwrite uncommitted edits when
            // CommitOnBlur is set.
            if (!string.Equals(current, this._observedValue, System.StringComparison.Ordinal))
            {
                this._observedValue = current;
                await PushValueIfChangedAsync();
            }

            // Only a change of the toggle acts here; an unchanged LiveDiagnostics value triggers
            // no check on re-render.
            if (this.LiveDiagnostics != this._lastLiveDiagnostics)
            {
                this._lastLiveDiagnostics = this.LiveDiagnostics;
                await ApplyLiveDiagnosticsToggleAsync();
            }
        }

        private async System.Threading.Tasks.Task OnContentChangedAsync()
        {
            if (!this._editorInitialised)
                return;

            // Consume the one-shot suppression flag set by our own programmatic SetValue.
            if (this._suppressNextChange)
            {
                this._suppressNextChange = false;
                return;
            }

            var current = await this._editor.GetValue();

            // With CommitOnBlur the caller is not told here; _observedValue stays at the last
            // committed text so CommitAsync can detect the difference.
            if (this.CommitOnBlur == false)
            {
                this.Value = current;
                this._observedValue = current;

                await this.ValueChanged.InvokeAsync(current);
            }

            // Fire-and-forget: the debounced check must not hold up the change handler.
            _ = RunDiagnosticsAsync(current, immediate: false);
        }

        /// <summary>
        /// Pushes any pending Monaco edit into the caller's <c>@bind-Value</c> when the control loses focus or commits.
        /// Used by hosts that need edits to remain buffered until they are committed.
        /// </summary>
        private async System.Threading.Tasks.Task CommitAsync()
        {
            if (!this.CommitOnBlur || !this._editorInitialised)
                return;

            var current = await this._editor.GetValue();

            // No callback when nothing changed since the last exchange, so a blur without edits
            // does not re-render the host.
            if (string.Equals(current, this._observedValue, System.StringComparison.Ordinal))
                return;

            this.Value = current;
            this._observedValue = current;

            await this.ValueChanged.InvokeAsync(current);
        }

        /// <summary>
        /// Applies a changed <see cref="LiveDiagnostics"/> toggle: runs an immediate check on the editor's content, or cancels
        /// any pending check, clears the markers and resets the pane to the no-errors state.
        /// </summary>
        private async System.Threading.Tasks.Task ApplyLiveDiagnosticsToggleAsync()
        {
            if (this.LiveDiagnostics)
            {
                var code = await this._editor.GetValue();
                await RunDiagnosticsAsync(code, immediate: true);
                return;
            }

            // Cancelling stops a pending debounced or in-flight run from re-adding markers after
            // the pane has been reset.
            this._diagnosticsCts?.Cancel();
            await this.Interop.ClearMarkersAsync(this._editorId);
            await SetSyntaxStatusAsync(true, NO_ERRORS_MESSAGE);
        }

        /// <summary>
        /// Checks the given script text through the diagnostics service and drives Monaco's marker decorations (red squiggle on
        /// error) and the pane's footer (a green "No Errors Found" or a red error message). The <paramref name="immediate"/> flag
        /// lets callers bypass the debounce. Does nothing when <see cref="LiveDiagnostics"/> is off; a newer run cancels an older one.
        /// </summary>
        private async System.Threading.Tasks.Task RunDiagnosticsAsync(string code, bool immediate)
        {
            if (!this.LiveDiagnostics)
                return;

            // Cancelling before replacing the field means only the most recent run can reach the
            // marker and status updates.
            this._diagnosticsCts?.Cancel();
            var cts = new System.Threading.CancellationTokenSource();
            this._diagnosticsCts = cts;

            try
            {
                if (!immediate)
                    await System.Threading.Tasks.Task.Delay(DIAGNOSTICS_DEBOUNCE_MS, cts.Token);

                var result = await this.Diagnostics.CheckSyntaxAsync(code, this.ValidationContext, this.WholeFunction);
                // CheckAsync gets no token, so a superseded run can still finish here; this check
                // drops its stale result instead of overwriting markers from a newer run.
                if (cts.Token.IsCancellationRequested)
                    return;

                var marker = ScriptDiagnosticsMapper.ToMarker(result, code);

                // A null marker means no error to show; a non-empty service message is still
                // displayed as the passing status.
                if (marker is null)
                {
                    await this.Interop.ClearMarkersAsync(this._editorId);
                    await SetSyntaxStatusAsync(true, string.IsNullOrEmpty(result.Message) ? NO_ERRORS_MESSAGE : result.Message);
                }
                else
                {
                    await this.Interop.SetMarkersAsync(this._editorId, new[] { marker });
                    // Falls back to a formatted text when the marker carries no message, so the
                    // failing footer is never blank.
                    await SetSyntaxStatusAsync(false, string.IsNullOrEmpty(marker.Message) ? FormatDiagnostic(marker) : marker.Message);
                }
            }
            catch (System.OperationCanceledException)
            {
                // Superseded by a newer run - leave the previous markers in place until that run completes.
            }
            catch (System.Exception)
            {
                // Diagnostics are a quality-of-life affordance for the designer; never let a parser/eval exception crash the editor.
            }
        }

        /// <summary>
        /// Updates the syntax-status tile and triggers a render only when the status actually changes - the render is requested
        /// via <see cref="ComponentBase.InvokeAsync(System.Action)"/> so the StateHasChanged happens on the Blazor sync context.
        /// </summary>
        private async System.Threading.Tasks.Task SetSyntaxStatusAsync(bool ok, string message)
        {
            // Avoids a render on every check when the verdict and text are unchanged, which is the
            // usual case while typing.
            if (this._syntaxOk == ok && string.Equals(this._syntaxMessage, message, System.StringComparison.Ordinal))
                return;

            this._syntaxOk = ok;
            this._syntaxMessage = message;
            // Diagnostics can complete after a detached Task.Delay, so the render is dispatched
            // onto the component's context.
            await InvokeAsync(StateHasChanged);
        }

        public async System.Threading.Tasks.ValueTask DisposeAsync()
        {
            this.ThemeService.AppliedChanged -= this.OnThemeChanged;
            // Cleared first so content-change and theme handlers still in flight return early
            // instead of touching the editor being torn down.
            this._editorInitialised = false;
            this._diagnosticsCts?.Cancel();
            this._diagnosticsCts?.Dispose();
            await this.Interop.UnregisterEditorAsync(this._editorId);
        }
    }
}

/*
 * Keeps one email body editable in either a rich-text view or a raw HTML source view, and reports
 * every change upward as an EmailBodyValue. Each edit, toggle or conversion updates the private
 * fields (_mode, _richBody, _sourceText, _useIntCss) and then goes through EmitAsync. EmitAsync
 * records a signature, stores the value, refreshes diagnostics and only then invokes ValueChanged.
 * The rich view emits its HTML as one SENTINEL-prefixed string with the internal stylesheet off.
 * The source view emits its text through ToBodyLines together with the checkbox flag. Going from
 * source to rich passes through a confirmation dialog, while going from rich to source does not.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Pelrobex.IManWebUI.Blazor.Components.Editor;
using Pelrobex.IManWebUI.Blazor.Utils;
using Syncfusion.Blazor.Buttons;
using Syncfusion.Blazor.RichTextEditor;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>
    /// Composite editor for an email body: a mode toggle between a rich (merge-field aware
    /// WYSIWYG) view and a raw HTML source view. Changes are emitted as an
    /// <see cref="EmailBodyValue"/>.
    /// </summary>
    public partial class EmailBodyEditor : ComponentBase
    {
        /// <summary>
        /// Rich emits a single body string prefixed with SENTINEL and never sets the internal
        /// stylesheet flag; Source emits the ToBodyLines output and carries the checkbox flag.
        /// </summary>
        internal enum EmailBodyMode
        {
            Rich,
            Source
        }

        // Prefix written in front of the body emitted from the rich view.
        private const string SENTINEL = "<!--iman-wysiwyg:1-->";
        private const string DEFAULT_HEIGHT = "350px";
        private const string CONVERT_CONFIRM_MESSAGE = "Switching to rich text converts your HTML content. Some formatting may be normalized. Do you want to continue?";

        private static readonly System.Collections.Generic.HashSet<string> NO_STATIC_INSERTS =
            new System.Collections.Generic.HashSet<string> { "FormFieldValue", "FormField", "ModelField", "ModelFieldValue" };

        private ConfirmDialog<string> _convertDialog;

        /// <summary>
        /// Starts in Rich, so the first render shows the rich child with an empty _richBody and no
        /// stylesheet checkbox.
        /// </summary>
        private EmailBodyMode _mode = EmailBodyMode.Rich;
        /// <summary>
        /// Holds the rich HTML without SENTINEL; the prefix is added only when emitting, so
        /// converting to source copies the bare HTML.
        /// </summary>
        private string _richBody = string.Empty;
        private string _sourceText = string.Empty;
        /// <summary>
        /// Only the source view renders a checkbox for this flag, and both conversion methods reset
        /// it to false, so it never survives a mode switch.
        /// </summary>
        private bool _useIntCss = false;

        private string _lastAppliedSignature; // signature of the value last emitted
        private System.Collections.Generic.List<MergeFieldRecord> _lastRecords
            = new System.Collections.Generic.List<MergeFieldRecord>();
        private System.Collections.Generic.HashSet<string> _knownFieldReferences
            = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);

        // diagnostics shown below the editor
        private System.Collections.Generic.List<ExpandoDiagnostic> _diagnostics
            = new System.Collections.Generic.List<ExpandoDiagnostic>();

        [Parameter] public string Id { get; set; }
        [Parameter] public string Label { get; set; }
        /// <summary>
        /// EmitAsync assigns this property itself with each new value before raising ValueChanged.
        /// </summary>
        [Parameter] public EmailBodyValue Value { get; set; } = new EmailBodyValue();
        [Parameter] public EventCallback<EmailBodyValue> ValueChanged { get; set; }
        /// <summary>
        /// Passed only to the rich child; the source editor receives no records.
        /// </summary>
        [Parameter] public List<MergeFieldRecord> Records { get; set; } = new List<MergeFieldRecord>();
        [Parameter] public bool Disabled { get; set; } = false;
        /// <summary>
        /// Forwarded unchanged to whichever child editor is rendered; it is null unless the parent
        /// sets it.
        /// </summary>
        [Parameter] public string Height { get; set; }

        internal EmailBodyMode Mode => _mode;

        // renders the rich child only in rich mode; toggles via C# if/else, never CSS display
        private bool IsRichMode => _mode == EmailBodyMode.Rich;

        // toggle button caption names what clicking will DO
        private string ToggleLabel => _mode == EmailBodyMode.Rich ? "Edit HTML Source" : "Edit Rich Text";

        /// <summary>
        /// Carries the source text over verbatim as rich HTML, which is the step the dialog warns
        /// may normalize formatting. Example: source "&lt;b&gt;x&lt;/b&gt;" becomes _richBody
        /// "&lt;b&gt;x&lt;/b&gt;" and emits Body = [SENTINEL + "&lt;b&gt;x&lt;/b&gt;"] with
        /// UseInternalStylesheet false.
        /// </summary>
        private async Task ConvertToRichAsync()
        {
            _mode = EmailBodyMode.Rich;
            // A null source becomes an empty rich body, so the emitted body is then SENTINEL
            // alone.
            _richBody = _sourceText ?? string.Empty;
            _useIntCss = false;
            await EmitAsync(new List<string> { SENTINEL + _richBody }, false);
        }

        /// <summary>
        /// Copies the rich HTML into the source text without the sentinel and emits it through
        /// ToBodyLines with the stylesheet flag off; no confirmation is asked in this direction.
        /// </summary>
        private async Task ConvertToSourceAsync()
        {
            _mode = EmailBodyMode.Source;
            _sourceText = _richBody ?? string.Empty;
            _useIntCss = false;
            await EmitAsync(ToBodyLines(_sourceText), false);
        }

        private async Task EmitAsync(List<string> body, bool useIntCss)
        {
            var value = new EmailBodyValue { Body = body, UseInternalStylesheet = useIntCss };
            // The signature is recorded before ValueChanged is awaited, so if the parent
            // re-renders during the callback, this component already holds the signature of the
            // value being sent.
            _lastAppliedSignature = Signature(value);
            Value = value;
            // Diagnostics are refreshed before the callback so that the _diagnostics list matches
            // the new value on the next render.
            RefreshDiagnostics();
            await ValueChanged.InvokeAsync(value);
        }

        /// <summary>
        /// Called by the dialog through a plain delegate rather than an EventCallback, so Blazor
        /// does not re-render this component on its own; the explicit StateHasChanged after
        /// converting makes the rich view appear.
        /// </summary>
        private async Task OnConvertConfirm(bool confirmed)
        {
            // Cancelling leaves the component in source mode and emits nothing.
            if (!confirmed)
                return;
            await ConvertToRichAsync();
            StateHasChanged();
        }

        private async Task OnModeToggleClicked()
        {
            // Repeats the button's disabled attribute, so a click that still arrives while
            // disabled changes nothing.
            if (Disabled)
                return;
            // Source-to-rich is deferred to the dialog and completed in OnConvertConfirm;
            // _convertDialog is set by the reference capture in BuildRenderTree, which runs before
            // any click can happen.
            if (_mode == EmailBodyMode.Source) {
                _convertDialog.Show(null);
                return;
            }
            await ConvertToSourceAsync();
        }

        /// <summary>
        /// A null from the child is ignored so it cannot wipe the body, but an empty string is
        /// still emitted as SENTINEL alone.
        /// </summary>
        private async Task OnRichChanged(string html)
        {
            if (html == null)
                return;
            _richBody = html;
            // Example: html "<p>Hi</p>" emits Body = [SENTINEL + "<p>Hi</p>"], a one-element list,
            // with UseInternalStylesheet false.
            await EmitAsync(new List<string> { SENTINEL + _richBody }, false);
        }

        private async Task OnSourceChanged(string text)
        {
            // Unlike the rich handler, null is accepted and treated as empty, and the current
            // stylesheet flag is kept rather than reset.
            _sourceText = text ?? string.Empty;
            await EmitAsync(ToBodyLines(_sourceText), _useIntCss);
        }

        private async Task OnUseIntCssChanged(bool value)
        {
            // Skips emitting when the checkbox reports the value already held, which avoids a
            // duplicate ValueChanged with an identical body.
            if (value == _useIntCss)
                return;
            _useIntCss = value;
            await EmitAsync(ToBodyLines(_sourceText), _useIntCss);
        }

        /// <summary>
        /// The render tree is built by hand and its sequence numbers are fixed per call site, so
        /// any new element needs its own unique number and existing numbers should stay stable for
        /// diffing.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "email-body-editor");
            if (!string.IsNullOrEmpty(Label)) {
                __builder.OpenElement(2, "h6");
                __builder.AddContent(3, Label);
                __builder.CloseElement();
            }
            __builder.OpenElement(4, "div");
            __builder.AddAttribute(5, "class", "email-body-toolbar");
            __builder.OpenElement(6, "button");
            __builder.AddAttribute(7, "type", "button");
            __builder.AddAttribute(8, "class", "button email-body-mode-toggle");
            __builder.AddAttribute(9, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, new System.Func<System.Threading.Tasks.Task>(OnModeToggleClicked)));
            __builder.AddAttribute(10, "disabled", Disabled);
            __builder.AddContent(11, ToggleLabel);
            __builder.CloseElement();
            // The checkbox and its label exist only in source mode, matching the rule that the
            // rich view never emits the stylesheet flag.
            if (!IsRichMode) {
                __builder.AddMarkupContent(12, "<span class=\"email-body-label\">Use Internal Stylesheet</span>\r\n            ");
                __builder.OpenComponent<Syncfusion.Blazor.Buttons.SfCheckBox<bool>>(13);
                __builder.AddComponentParameter(14, "CssClass", "email-body-chk-useintcss");
                __builder.AddComponentParameter(15, "Checked", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_useIntCss));
                __builder.AddComponentParameter(16, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Disabled));
                __builder.AddComponentParameter(17, "CheckedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, new System.Func<bool, System.Threading.Tasks.Task>(OnUseIntCssChanged))));
                __builder.CloseComponent();
            }
            __builder.CloseElement();
            // Because of the if/else, only one child editor exists at a time, and toggling removes
            // one and creates the other. That is why text is copied between _richBody and
            // _sourceText on each switch.
            if (IsRichMode) {
                __builder.OpenComponent<MergeFieldRichTextBody>(18);
                __builder.AddComponentParameter(19, "Id", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Id));
                __builder.AddComponentParameter(20, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_richBody));
                __builder.AddComponentParameter(21, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, new System.Func<string, System.Threading.Tasks.Task>(OnRichChanged))));
                __builder.AddComponentParameter(22, "Records", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.List<Pelrobex.IManWebUI.Blazor.Components.MergeFieldRecord>>(Records));
                __builder.AddComponentParameter(23, "Disabled", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Disabled));
                __builder.AddComponentParameter(24, "Height", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Height));
                __builder.CloseComponent();
            } else {
                __builder.OpenComponent<Pelrobex.IManWebUI.Blazor.Components.Editor.ScriptEditor>(25);
                __builder.AddComponentParameter(26, "Language", "html");
                __builder.AddComponentParameter(27, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(_sourceText));
                __builder.AddComponentParameter(28, "ValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.String>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.String>(this, new System.Func<string, System.Threading.Tasks.Task>(OnSourceChanged))));
                // The source view turns off live diagnostics and field references; messages for
                // this component come from the _diagnostics list rendered below instead.
                __builder.AddComponentParameter(29, "LiveDiagnostics", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                __builder.AddComponentParameter(30, "EnableFieldReferences", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(false));
                // Disabled maps to ReadOnly here, so the source text stays visible but cannot be
                // edited.
                __builder.AddComponentParameter(31, "ReadOnly", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Boolean>(Disabled));
                __builder.AddComponentParameter(32, "Height", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(Height));
                __builder.CloseComponent();
            }
            // This block appears only when RefreshDiagnostics has left messages, and each message
            // becomes its own div.
            if (_diagnostics.Count > 0) {
                __builder.OpenElement(33, "div");
                __builder.AddAttribute(34, "class", "email-body-validation");
                foreach (var d in _diagnostics) {
                    __builder.OpenElement(35, "div");
                    __builder.AddAttribute(36, "class", "email-body-validation-message");
                    __builder.AddContent(37, d.Message);
                    __builder.CloseElement();
                }
                __builder.CloseElement();
            }
            // The dialog is rendered in both modes, so the captured reference exists whenever the
            // toggle is clicked in source mode.
            __builder.OpenComponent<ConfirmDialog<string>>(38);
            __builder.AddComponentParameter(39, "Title", "Convert to Rich Text");
            __builder.AddComponentParameter(40, "ConfirmText", "Convert");
            __builder.AddComponentParameter(41, "CancelText", "Cancel");
            __builder.AddComponentParameter(42, "Message", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.String>(CONVERT_CONFIRM_MESSAGE));
            // OnConfirm takes a Func rather than an EventCallback, which is why OnConvertConfirm
            // must call StateHasChanged itself.
            __builder.AddComponentParameter(43, "OnConfirm", new System.Func<System.Boolean, System.Threading.Tasks.Task>(OnConvertConfirm));
            __builder.AddComponentReferenceCapture(44, (__value) => {
                _convertDialog = (ConfirmDialog<string>)__value;
            });
            __builder.CloseComponent();
            __builder.CloseElement();
            __builder.AddMarkupContent(45, "\r\n\r\n");
            // Styles are scoped under .email-body-editor. The toolbar rules lay out the toggle and
            // the checkbox in a row, and the e-content rules set the rich editor's text to Arial
            // 10pt.
            __builder.AddMarkupContent(46, "<style>\r\n    .email-body-editor .email-body-toolbar {\r\n        display: flex;\r\n        align-items: center;\r\n        gap: 8px;\r\n        padding-top: 8px;\r\n    }\r\n\r\n    .email-body-editor .email-body-label {\r\n        margin-left: 8px;\r\n    }\r\n\r\n    .email-body-editor .e-richtexteditor .e-rte-content .e-content,\r\n    .email-body-editor .e-richtexteditor .e-rte-content .e-content td,\r\n    .email-body-editor .e-richtexteditor .e-rte-content .e-content th {\r\n        font-family: Arial, Helvetica, sans-serif;\r\n        font-size: 10pt;\r\n    }\r\n\r\n    .email-body-editor .email-body-validation {\r\n        color: var(--th-warning-deep);\r\n        font-size: 0.8em;\r\n        margin-top: 2px;\r\n    }\r\n</style>");
        }
    }
}

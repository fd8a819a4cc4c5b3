using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.IManWebUI.Blazor.Utils;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>
    /// The rest of EmailBodyEditor (was missing): a body handed in opens in the view it was written in (rich when
    /// it starts with the sentinel or is empty, HTML source otherwise), source text as body lines, and the merge-field
    /// check of the body against the records.
    /// </summary>
    public partial class EmailBodyEditor
    {
        protected override void OnParametersSet()
        {
            if (!ReferenceEquals(Records, _lastRecords))
            {
                _lastRecords = Records;
                _knownFieldReferences = MergeFieldTextBox.BuildFieldReferences(Records);
            }

            var value = Value ?? new EmailBodyValue();
            // The value this editor emitted coming back (as a new object with the same content) keeps the view.
            if (Signature(value) != _lastAppliedSignature)
            {
                _lastAppliedSignature = Signature(value);
                var body = value.Body ?? new List<string>();
                string first = body.FirstOrDefault() ?? string.Empty;
                if (body.Count == 0 || first.StartsWith(SENTINEL, StringComparison.Ordinal))
                {
                    _mode = EmailBodyMode.Rich;
                    _richBody = string.Concat(body).Substring(body.Count == 0 ? 0 : SENTINEL.Length);
                    _useIntCss = false;
                }
                else
                {
                    _mode = EmailBodyMode.Source;
                    _sourceText = string.Join("\n", body);
                    _useIntCss = value.UseInternalStylesheet;
                }
            }
            RefreshDiagnostics();
        }

        /// <summary>Source text as the task's body lines (the engine joins them back).</summary>
        private static List<string> ToBodyLines(string text)
        {
            return string.IsNullOrEmpty(text) ? new List<string>() : text.Replace("\r", string.Empty).Split('\n').ToList();
        }

        /// <summary>What a value holds, to tell a new body from the one already shown.</summary>
        private static string Signature(EmailBodyValue value)
        {
            return value.UseInternalStylesheet + "\u0000" + string.Join("\n", value.Body ?? new List<string>());
        }

        /// <summary>The body's merge-field problems: unclosed or stray tokens and fields the records do not hold.</summary>
        private void RefreshDiagnostics()
        {
            _diagnostics = ExpandoStringParser.Validate(string.Concat(Value?.Body ?? new List<string>()), _knownFieldReferences, NO_STATIC_INSERTS);
        }
    }
}

using System.Collections.Generic;
using Pelrobex.IManWebUI.Blazor.Utils;

namespace Pelrobex.IManWebUI.Blazor.Components
{
    /// <summary>
    /// The rest of MergeFieldTextBox (was missing): the suggestions and the known fields follow the records and
    /// static items handed in, and the value is checked against them.
    /// </summary>
    public partial class MergeFieldTextBox
    {
        protected override void OnParametersSet()
        {
            if (!ReferenceEquals(Records, _lastRecords) || !ReferenceEquals(StaticItems, _lastStaticItems))
            {
                _lastRecords = Records;
                _lastStaticItems = StaticItems;
                _mentionItems = BuildMentionItems(Records, StaticItems);
                _knownFieldReferences = BuildFieldReferences(Records);
                _staticInserts = BuildStaticInserts(StaticItems);
            }
            _diagnostics = ComputeDiagnostics(Value);
        }

        /// <summary>The merge-field problems of a value; none when validation is suppressed.</summary>
        private List<ExpandoDiagnostic> ComputeDiagnostics(string value)
        {
            return SuppressValidation || string.IsNullOrEmpty(value)
                ? new List<ExpandoDiagnostic>()
                : ExpandoStringParser.Validate(value, _knownFieldReferences, _staticInserts);
        }
    }
}

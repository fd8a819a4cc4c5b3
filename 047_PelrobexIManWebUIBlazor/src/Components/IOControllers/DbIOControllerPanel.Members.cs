// The rest of DbIOControllerPanel (written from its callers): the stored connection string, the parameter maps read when the
// host hands in other properties, and the entries kept for the parameters the connection string still names.
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Utils;

namespace Pelrobex.IManWebUI.Blazor.Components.IOControllers
{
    public partial class DbIOControllerPanel
    {
        protected override void OnParametersSet()
        {
            if (Properties == null || ReferenceEquals(Properties, _observedProperties))
                return;
            _observedProperties = Properties;
            _fields = Tokens(CONNECT_PARAM_FIELDS_PROPERTY);
            _samples = Tokens(CONNECT_PARAM_SAMPLES_PROPERTY);
        }

        private Dictionary<string, string> Tokens(string property)
        {
            string value = Properties.GetValueOrDefault(property);
            return string.IsNullOrWhiteSpace(value) ? new Dictionary<string, string>() : value.ParseStringIntoTokens(true);
        }

        protected string ConnectionString() => _revealedConnectionString ?? Properties?.GetValueOrDefault(CONNECT_STRING_PROPERTY) ?? string.Empty;

        protected string FieldFor(string name) => _fields.GetValueOrDefault(name) ?? string.Empty;

        protected string SampleFor(string name) => _samples.GetValueOrDefault(name) ?? string.Empty;

        protected static string ParameterLabel(string name) => name;

        /// <summary>The entries of the parameters still named, with a value.</summary>
        private Dictionary<string, string> Retained(Dictionary<string, string> map) =>
            map.Where(e => ConnectionParameterNames.Contains(e.Key) && !string.IsNullOrEmpty(e.Value)).ToDictionary(e => e.Key, e => e.Value);
    }
}

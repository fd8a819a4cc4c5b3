/*
 * Pairs an identifier with a display label; the JSON constructor lets deserialisation set both
 * through its parameters.
 */
using System.Text.Json.Serialization;

namespace Pelrobex.Connectors
{
    public class ReaderOption
    {
        [JsonConstructor]
        public ReaderOption(string id, string label)
        {
            Id = id;
            Label = label;
        }
        public string Id { get; set; }
        public string Label { get; set; }
    }
}

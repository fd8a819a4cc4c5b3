/*
 * Holds one function argument's name, description and optional flag, read and written under
 * lowercase JSON keys.
 */
namespace Pelrobex.Chat.Tools;

using System.Text.Json.Serialization;

public sealed class FunctionArgument
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("optional")]
    public bool Optional { get; set; }
}

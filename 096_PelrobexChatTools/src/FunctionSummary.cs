/*
 * A short function entry with only name, category, syntax and description, lacking the arguments,
 * returns, example and remarks of FunctionDetail.
 */
namespace Pelrobex.Chat.Tools;

using System.Text.Json.Serialization;

public sealed class FunctionSummary
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("category")]
    public string? Category { get; set; }

    [JsonPropertyName("syntax")]
    public string? Syntax { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }
}

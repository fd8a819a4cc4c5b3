/*
 * A full function entry: category, syntax, argument list, return, example and remarks, each bound
 * by System.Text.Json to the lowercase key on its attribute.
 */
namespace Pelrobex.Chat.Tools;

using System.Collections.Generic;
using System.Text.Json.Serialization;

public sealed class FunctionDetail
{
    [JsonPropertyName("name")]
    public string Name { get; set; } = "";

    [JsonPropertyName("category")]
    public string? Category { get; set; }

    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonPropertyName("syntax")]
    public string? Syntax { get; set; }

    /// <summary>
    /// Stays null when the JSON has no arguments key, since the property has no initializer.
    /// </summary>
    [JsonPropertyName("arguments")]
    public List<FunctionArgument>? Arguments { get; set; }

    [JsonPropertyName("returns")]
    public string? Returns { get; set; }

    [JsonPropertyName("example")]
    public string? Example { get; set; }

    [JsonPropertyName("remarks")]
    public string? Remarks { get; set; }
}

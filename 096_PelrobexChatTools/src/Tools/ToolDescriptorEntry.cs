namespace Pelrobex.Chat.Tools.Tools;

/// <summary>
/// One entry in the search surface behind <c>search_available_tools</c>.
/// </summary>
/// <param name="Name">The tool's name.</param>
/// <param name="Description">The tool's description.</param>
/// <param name="Modes">The tool's declared modes.</param>
public record ToolDescriptorEntry(string Name, string Description, string Modes);

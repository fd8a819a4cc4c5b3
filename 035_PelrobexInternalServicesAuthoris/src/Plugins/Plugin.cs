/*
 * Holds three optional strings for a plugin: path, type and name.
 */
namespace Pelrobex.InternalServices.Authorisation.Plugins;

public class Plugin
{
    public string? Path { get; set; }
    public string? Type { get; set; }
    public string? Name { get; set; }
}

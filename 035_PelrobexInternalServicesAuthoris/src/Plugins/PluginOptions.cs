/*
 * Keeps a list of Plugin entries, and its indexer returns those whose Type exactly equals the
 * requested string.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.InternalServices.Authorisation.Plugins;

public class PluginOptions
{
    public const string Plugins = "Plugins";
    public List<Plugin> Collection { get; set; } = new List<Plugin>();

    public IEnumerable<Plugin> this[string type]
    {
        get { return Collection.Where(p => p.Type.Equals(type)); }
    }
}

/*
 * A palette: an ID, a description and the list of PaletteNode entries it holds.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    public class Palette
    {
        public string ID { get; set; }
        public string Description { get; set; }
        public List<PaletteNode> Nodes { get; set; }
    }
}

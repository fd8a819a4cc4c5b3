using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Palette model
    /// </summary>
    public class PaletteModel
    {
        /// <summary>
        /// Gets/sets the palettes.
        /// </summary>
        /// <value>
        /// The palettes.
        /// </value>
        public List<Palette> Palettes { get; set; }

        /// <summary>
        /// Gets/sets the unknown symbol URL.
        /// </summary>
        /// <value>
        /// The unknown symbol URL.
        /// </value>
        public string UnknownSymbolUrl { get; set; }
        /// <summary>The unknown-node icon as SVG text (the WebForms designer embeds its icons).</summary>
        public string UnknownSymbolSVG { get; set; }
    }
}

/*
 * Root of the metadata XML: an IMPORTS element holding one VIEW element per table.
 */
using System;

using System.Collections.Generic;

using System.Xml.Serialization;

namespace Pelrobex.Connectors
{
    [XmlRoot("IMPORTS")]
    [Serializable]
    public class ERPMetaData
    {
        [XmlElement("VIEW")]
        public List<TableDescriptor> Tables { get; set; }
    }
}

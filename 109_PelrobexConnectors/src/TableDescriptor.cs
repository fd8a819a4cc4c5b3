/*
 * Describes one table, serialized as a VIEW element with id, name and parentid attributes and one
 * FIELD child per column.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class TableDescriptor
    {
        [XmlAttribute("id")]
        public string TableId { get; set; }

        [XmlAttribute("name")]
        public string TableName { get; set; }

        [XmlElement("FIELD")]
        public List<FieldDescriptor> Fields { get; set; }

        /// <summary>
        /// GenerateTable sets this to an empty string for each table it builds.
        /// </summary>
        [XmlAttribute("parentid")]
        public string ParentId { get; set; }  //not used in the salesforce implementation.
    }
}

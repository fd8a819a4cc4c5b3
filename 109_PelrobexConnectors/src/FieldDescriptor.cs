/*
 * Describes one column, written as a FIELD element carrying id, name and type attributes.
 */
using System;
using System.Xml.Serialization;

namespace Pelrobex.Connectors
{
    [Serializable]
    public class FieldDescriptor
    {
        [XmlAttribute("id")]
        public string FieldId { get; set; }

        [XmlAttribute("name")]
        public string FieldName { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }
    }

}

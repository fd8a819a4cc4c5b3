/*
 * Holds the id and display label of one option that a custom reader exposes through
 * MetaDataPresenter.ReaderOptions.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Pelrobex.Connectors
{
    [DataContract]
    public class ReaderOption
	{
        public ReaderOption(string id, string label)
        {
            Id = id;
            Label = label;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Label { get; set; }
	}
}

using System.Runtime.Serialization;
using Pelrobex.Resources;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// What a meta presenter is created for: the system connector type and, for a custom connector, its
    /// assembly name. Sent to the meta presenter service.
    /// </summary>
    [DataContract]
    public class ConnectorEssence
    {
        [DataMember]
        public eSystemTypeEnum SystemConnectorType { get; set; }

        [DataMember]
        public string Assembly { get; set; }
    }
}

using System;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities.JsonObjects;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.DTO
{
    /// <summary>
    /// A reader connector
    /// </summary>
    [DataContract]
    [Serializable]
    public class SystemConnectorDTO
    {
        /// <summary>
        ///     The ID of the system (primary key)
        /// </summary>
        [DataMember]
        public string SystemId { get; set; }

        /// <summary>
        ///     A description of the system
        /// </summary>
        [DataMember]
        public string Description { get; set; }

        /// <summary>
        ///     The user id
        /// </summary>
        [DataMember]
        public string UserId { get; set; }

        /// <summary>
        ///     The password (encrypted)
        /// </summary>
        [DataMember]
        public string Password { get; set; }

        /// <summary>
        ///     The connection string
        /// </summary>
        [DataMember]
        public string? ConnectionString { get; set; }

        /// <summary>
        ///     The source company
        /// </summary>
        [DataMember]
        public string Company { get; set; }

        /// <summary>
        ///     The type of system (target or source system type)
        /// </summary>
        [DataMember]
        public eSystemTypeEnum SystemType { get; set; }

        /// <summary>
        /// Optional name of the assembly for the connector. It is nullable, like ConnectionString
        /// and the OAuth fields, while the other strings carry no nullable marker.
        /// </summary>
        [DataMember]
        public string? Assembly { get; set; }

        /// <summary>
        ///     The version of the connector
        /// </summary>
        [DataMember]
        public string ConnectorVersion { get; set; }

        /// <summary>
        /// The connection options
        /// </summary>
        [DataMember]
        public string Options { get; set; }

        /// <summary>
        /// The OIAuth token
        /// </summary>
        [DataMember]
        public string? AuthToken { get; set; }

        /// <summary>
        /// the OAuth refresh token
        /// </summary>
        [DataMember]
        public string? RefreshToken { get; set; }

        /// <summary>
        /// The Id
        /// </summary>
        [DataMember]
        public string? AuthorisationId { get; set; }

        /// <summary>
        ///     The record version (for concurrency check)
        /// </summary>
        [DataMember]
        public byte[] Version { get; set; }
    }
}

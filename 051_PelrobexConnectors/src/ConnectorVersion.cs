using System;
using System.Collections.Generic;
using System.Linq;
using Pelrobex.Connectors.Function;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.Connectors
{
    /// <summary>
    /// Encapsulates the Version level configuration of a connector.
    /// </summary>
    public class ConnectorVersion
    {
        /// <summary>
        /// Stays null until the setter receives a non-null extender. When it does, the setter
        /// replaces ReaderFieldAttributes with a fresh copy of the extender's custom field
        /// attributes.
        /// </summary>
        private ICustomMetaExtender _readerExtender = null;
        private ICustomMetaExtender _connectorExtender = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConnectorVersion()
        {
            // These lists start empty rather than null so callers can always enumerate or add
            // without a null check.
            this.Functions = new List<ConnectorFunctionModel>();
            this.ConnectorFieldAttributes = new List<string>();
            this.ReaderFieldAttributes = new List<string>();
        }

        /// <summary>
        /// Json constructor, usually used by the Serialiser.
        /// </summary>
        /// <param name="version"></param>
        /// <param name="description"></param>
        /// <param name="comment"></param>
        /// <param name="runtimeVersion"></param>
        /// <param name="connectorFieldAttributes"></param>
        /// <param name="readerFieldAttributes"></param>
        /// <param name="functions"></param>
        /// <param name="manufacturer"></param>
        /// <param name="connectorName"></param>
        [System.Text.Json.Serialization.JsonConstructor]
        internal ConnectorVersion(string version = null,
            string description = null,
            string comment = null,
            string runtimeVersion = null,
            List<string> connectorFieldAttributes = null,
            List<string> readerFieldAttributes = null,
            List<ConnectorFunctionModel> functions = null,
            string manufacturer = null,
            string connectorName = null)
        {
            this.Version = version;
            this.Description = description;
            this.Comment = comment;
            this.RuntimeVersion = runtimeVersion;
            this.Manufacturer = manufacturer;
            this.ConnectorName = connectorName;
            // The serialiser may pass null for any missing collection. Each list falls back to an
            // empty one, the same state the default constructor gives.
            this.ConnectorFieldAttributes = connectorFieldAttributes != null ? connectorFieldAttributes : new List<string>();
            this.ReaderFieldAttributes = readerFieldAttributes != null ? readerFieldAttributes : new List<string>();
            this.Functions = functions != null ? functions : new List<ConnectorFunctionModel>();
        }

        /// <summary>
        /// The Connector Manufacturer.
        /// </summary>       
        [System.Text.Json.Serialization.JsonInclude]
        public string Manufacturer { get; internal set; }

        /// <summary>
        /// The Connector Name.
        /// </summary>       
        [System.Text.Json.Serialization.JsonInclude]
        public string ConnectorName { get; internal set; }

        /// <summary>
        /// The Connector Version.. format: vX.X.X.X v.Xmajor.Xminor.Xmicro.Xbuild
        /// </summary>      
        [System.Text.Json.Serialization.JsonInclude]
        public string Version { get; internal set; }

        /// <summary>
        /// Connector Description of this version.
        /// </summary>       
        [System.Text.Json.Serialization.JsonInclude]
        public string Description { get; internal set; }

        /// <summary>
        /// Comments regarding this version of the connector.
        /// </summary>        
        [System.Text.Json.Serialization.JsonInclude]
        public string Comment { get; internal set; }

        /// <summary>
        /// The TFM runtime version this Connector was compiled against.
        /// </summary>     
        [System.Text.Json.Serialization.JsonInclude]
        public string RuntimeVersion { get; internal set; }

        /// <summary>
        /// The IReader Reader Extension Object
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public ICustomMetaExtender ReaderExtender
        {
            get { return this._readerExtender; }
            internal set
            {
                // Assigning null clears the extender but leaves the last copied
                // ReaderFieldAttributes in place, so the serialised list survives the extender
                // being dropped.
                if (value != null)
                {
                    // ToList takes a snapshot. Later changes to the extender's sequence do not
                    // reach this list.
                    this.ReaderFieldAttributes = value.CustomFieldAttributes.ToList();
                }
                this._readerExtender = value;
            }
        }

        /// <summary>
        /// The Connector Extension Object.
        /// </summary> 
        [System.Text.Json.Serialization.JsonIgnore]
        public ICustomMetaExtender ConnectorExtender
        {
            get { return this._connectorExtender; }
            internal set
            {
                // Assigning null leaves ConnectorFieldAttributes unchanged. Only a non-null
                // extender overwrites it with a copy of its custom field attributes.
                if (value != null)
                {
                    this.ConnectorFieldAttributes = value.CustomFieldAttributes.ToList();
                }
                this._connectorExtender = value;
            }
        }

        /// <summary>
        /// A list of the Field Attributes returned for Meta Data creation / validation by the given Connectors
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public List<string> ConnectorFieldAttributes { get; private set; }

        /// <summary>
        /// A list of the Field Attributes returned for Meta Data creation / validation by the given Readers
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public List<string> ReaderFieldAttributes { get; private set; }

        /// <summary>
        /// This connector Functions that can be invoked directly.
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public List<ConnectorFunctionModel> Functions { get; set; }

        public string VersionedAssembly
        {
            get
            {
                // With no Version the trailing segment is dropped entirely, so no dangling dot is
                // left. A null member still leaves an empty segment between dots.
                if (string.IsNullOrEmpty(this.Version))
                {
                    return string.Format("{0}.{1}.{2}", this.Manufacturer, this.RuntimeVersion, this.ConnectorName);
                }

                return string.Format("{0}.{1}.{2}.{3}", this.Manufacturer, this.RuntimeVersion, this.ConnectorName, this.Version);
            }
        }

        /// <summary>
        /// Included in JSON even though its setter is internal.
        /// </summary>
        [System.Text.Json.Serialization.JsonInclude]
        public ConnectorAuthorise ConnectorAuthorise { get; internal set; }
    }
}

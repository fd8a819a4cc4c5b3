namespace Pelrobex.Connectors
{
    /// <summary>
    /// This class is used to encapsulate all the license information for a custom connector which is stored in its assembly.
    /// </summary>
    [System.Serializable]
    public sealed class CustomConnectorLicense
    {
        /// <summary>
        /// Constructor is <see langword="internal"/>, so that only the <see cref="SystemConnectorLicense"/> can create these object.
        /// </summary>
        internal CustomConnectorLicense()
        { }

        /// <summary>
        /// The type which serves as the license manager derived from <see cref="ConnectorProxy"/>
        /// </summary>
        public string Assembly { get; internal set; }
        /// <summary>
        /// The assembly name which serves as the license manager assembly
        /// </summary>
        public string AssemblyName { get; internal set; }
        /// <summary>
        /// Tests whether the integration manager is licensed
        /// </summary>
        public bool IManIsLicensed { get; internal set; }
        /// <summary>
        /// The serial number for the integration manager licence
        /// </summary>
        public string IManSerialNumber { get; internal set; }
        /// <summary>
        /// The max number of integrations to enable
        /// </summary>
        public int IManMaxIntegrations { get; internal set; }
        /// <summary>
        /// The name of the person or organisation that licenses the custom connector.
        /// </summary>
        public string LicensedTo { get; set; }
        /// <summary>
        /// The serial number of this custom connector.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Whether the connector is activated or not
        /// </summary>
        public string Activation { get; set; }
        /// <summary>
        /// Whether the license be reload
        /// </summary>
        public bool Load { get; set; }
    }
}

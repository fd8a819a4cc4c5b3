namespace Pelrobex.Connectors
{
    /// <summary>
    /// The connector class that implements this interface provides version numbers and release notes for each version. The version number should be in the form of "X.Y.Z" where X is the
    /// major version number, Y is the minor version number and Z is the maintenance number. For example, V1.0.3 has major number 1, minor number 0 and maintenance number 3. These version
    /// numbers are used to determine upgrade paths which support the connectors lifecycle within the Pelrobex platform.
    /// </summary>
    public interface IConnectorVersion
    {
     
        /// <summary>
        /// This description is used along with the version the connector's version number.
        /// </summary>
        /// <param name="language">The language code for the description. If language code is not available for a connector consumer, default to English. Default language code is "en-US".</param>
        string Description(string language);

        /// <summary>
        /// This comment is used to record revision notes for the version and/or the wider context, e.g. Connector - Revision supports latest version of System exceel version v4.0.0
        /// </summary>
        /// <param name="language">The language code for the description. If language code is not available for a connector consumer, default to English. Default language code is "en-US".</param>
        string Comment(string language);
    }
    // Vn+1.0.0 is a later version than Vn.m.p; for example V2.0.0 is a later release version than V1.10.0

}

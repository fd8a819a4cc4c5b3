namespace Pelrobex.Connectors
{
    /// <summary>
    /// The connector class that implements this interface provides a license group name which can be injected at the meta-data extender level. This speficiation of a license
    /// group allows connector organisations to upsell features of a connector, or connectors associated within a product group (e.g. any Pelrobex inter-system integration).
    /// </summary>
    public interface IConnectorLicenseGroup
    {
        /// <summary>
        /// A license group to be used to match against a user's license. At present the license service assumes a user (which typically maps to a login ID used within the platform), and
        /// one or more license objects that map to the user ID. The check performed matches the Webservice API UserID claim against one or more licesens which can be used to determine license bounds. 
        /// If there is an existing match, then the user is permitted access to functions related to the license, provided the license activation date is greate than or equal to the present date, and
        /// the license has not expired.
        /// </summary>
        string LicenseGroup { get; }
    }
}

/*
 * Names of the parameters passed to connector authorisation setup.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Setup.Authorisation
{
    public static class ConnectorAuthorisationSetupParams
    {
        public const string CONFIG = "config";
        public const string CONNECTOR = "connector";
        public const string AUTH_TYPE = "authType";
    }
}

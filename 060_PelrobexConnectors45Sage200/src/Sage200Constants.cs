/*
 * Holds fixed strings for the Sage 200 connector: embedded resource file names, its display name
 * and prefixes for analysis and extender field ids.
 */
namespace Pelrobex.Connectors45.Sage200
{
    class Sage200Constants
    {
        internal const string PUSH_BITMAP = "NodeIconPush.bmp";
        internal const string PUSH_META_DOCUMENT = "MetaDataPush.xml";

        internal const string CONNECTOR_NAME = "Sage 200";

        internal const string PC_PROJ_ANAL_CODE_FLD_PFX = "Analysis-";
        internal const string EXTENDER_FLD_PFX = "Extender-";
    }
}

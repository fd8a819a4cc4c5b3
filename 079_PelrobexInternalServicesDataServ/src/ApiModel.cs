/*
 * String constants for the data service's controller route, its preview action name and its hub
 * path.
 */
namespace Pelrobex.InternalServices.DataService.Model
{
    public class ApiModel
    {
        public const string DATA_SVC_CTLR_PATH = "/DataService";

        public const string INITIATE_PREVIEW = "ExecuteTransform";

        public const string DATA_SVC_HUB_PATH = "hubs/dataServices";
    }
}

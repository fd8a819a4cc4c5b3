/*
 * SignalR method names as string constants, grouped into job join, leave and cancel calls and the
 * receive callbacks for trace, transform status and data.
 */
namespace Pelrobex.InternalServices.DataService.Model
{
    public static class DataServiceSignalRMethods
    {
        public const string JOIN = "JoinJob";
        public const string UNJOIN = "UnJoinJob";
        public const string CANCEL_TRANSFORM = "CancelTransform";

        public const string RECEIVE_TRACE = "ReceiveTrace";
        public const string RECEIVE_TRANSFORM_STATUS_FROM_SIGNALR = "ReceiveTransformStatusFromSignalR";
        public const string RECEIVE_DATA_FROM_SIGNALR = "ReceiveDataFromSignalR";
    }

}

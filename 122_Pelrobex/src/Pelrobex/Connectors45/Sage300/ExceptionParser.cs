using System;

namespace Pelrobex.Connectors45.Sage300
{
    internal static class ExceptionParser
    {
        /// <summary>
        /// Cuts the text between "Error - " and "Time=", or else between "Description:" and "Call
        /// Stack:", or else returns everything. Example: "Error - 42 Time=..." gives "42 " with its
        /// trailing space.
        /// </summary>
        public static Sage300ConnectorException GenerateException(Exception exception)
        {
            //"Error - 4459 Time=2010-11-17 13:33:15Z"
            //WARNING: - your installation is 'Multi Company' and your subscription's environment assays 'Corporate Privacy'. Web services will not work as configured. To change settings, please log on with a 'Maintenance' user to 'Edit Subscription'.
            //Error - 2055102 Description:Access denied. Call Stack: Maintenance.Suites.Service.dll TX 5115 [0,0]
            int msgStart = exception.Message.IndexOf("Error - ");
            msgStart = msgStart < 0 ? 0 : msgStart + "Error - ".Length;
            int msgEnd = exception.Message.IndexOf("Time=");
            // Used only when "Time=" does not come before the start point.
            if (msgEnd >= 0 && msgEnd - msgStart >= 0)
            {
                return new Sage300ConnectorException(exception.Message.Substring(msgStart, msgEnd - msgStart), exception);
            }

            int descStart = exception.Message.IndexOf("Description:");
            int descEnd = exception.Message.IndexOf("Call Stack:");
            if (descStart < 0)
            {
                // Without "Description:", returns everything after "Error - ", or the whole
                // message if that marker is absent.
                return new Sage300ConnectorException(exception.Message.Substring(msgStart), exception);
            }
            else
            {
                // The "Error - " position is discarded once a description marker exists.
                msgStart = descStart < 0 ? 0 : descStart + "Description:".Length;
                if (descEnd >= 0 && descEnd - msgStart >= 0)
                {
                    return new Sage300ConnectorException(exception.Message.Substring(msgStart, descEnd - msgStart), exception);
                }
            }

            return new Sage300ConnectorException(exception.Message, exception);
        }
    }
}

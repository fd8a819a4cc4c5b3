using System;
using System.Threading;
using Pelrobex.Resources;

namespace Pelrobex.Scheduler.Monitor
{
    partial class MonitorLoader
    {
        /// <summary>
        /// Every 2.5 minutes by default, listens again on each monitor: Listen checks the
        /// connection, reconnecting one that dropped, and starts polling where the first Listen
        /// failed. Only a change into a lost connection is logged (AttemptConnectionMethod).
        /// </summary>
        private void MonitorCheckConnectionTimerCallback(object state)
        {
            WriteTrace("MonitorCheckConnectionTimerCallback", "Enter", _configurationServices);
            try
            {
                ChangeTimerTimeout(_listenerCheckConnectionTimer, Timeout.Infinite);
                foreach (ListenMonitorAggregate monitorAggregate in Monitors())
                {
                    AttemptConnectionMethod(delegate () { monitorAggregate.Listener.Listen(); }, monitorAggregate);
                }
            }
            catch (Exception er)
            {
                LogErrorToEventLog("-1", string.Format(SchedRes.MONITOR_CHECK_CONNECTION_EXCEPTION, Environment.NewLine, er.Message), er.Source, false);
                WriteTrace("MonitorCheckConnectionTimerCallback", "ERROR - " + er.ToString(), _configurationServices);
            }
            finally
            {
                ChangeTimerTimeout(_listenerCheckConnectionTimer, _monitorLastEventCheckIntervalMilliseconds);
                WriteTrace("MonitorCheckConnectionTimerCallback", "Exit", _configurationServices);
            }
        }
    }
}

namespace Pelrobex.Log
{
    public partial class LogRsrc
    {
        /// <summary>
        /// Event id of every entry EventLogWriter writes; the same id as the Windows implementation's
        /// EventLogWriter.
        /// </summary>
        public const int EVTLOG_ERR_CODE = 100;
    }
}

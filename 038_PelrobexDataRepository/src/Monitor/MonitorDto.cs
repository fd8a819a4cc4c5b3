/*
 * Serializable record of one monitor: an integer MonitorId, the JobId and TfmHash strings, an
 * IOControllerType, an Enabled flag and the LastStatus text. All are plain auto-properties with
 * only their types' defaults.
 */
namespace Pelrobex.Data.Repository.Monitor
{
    using System;
    using Pelrobex.Resources;
    
    [Serializable]
    public class MonitorDto
    {
        public Int32 MonitorId
        {
            get;
            set;
        }
        
        public String JobId
        {
            get;
            set;
        }

        public String TfmHash
        {
            get;
            set;
        }

        public IOControllerType Type
        {
            get;
            set;
        }
        
        public Boolean Enabled
        {
            get;
            set;
        }
        
        public String LastStatus
        {
            get;
            set;
        }
    }
}

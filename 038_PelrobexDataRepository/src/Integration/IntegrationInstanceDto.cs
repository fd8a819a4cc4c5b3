/*
 * Serializable holder for one integration's settings and run state, with no logic of its own. Each
 * auto-property starts at its type's default: strings are null, NextInstance and MaxInstances are
 * zero, IsPaused is false, and LastRunDate is DateTime.MinValue until set.
 */
namespace Pelrobex.Data.Repository.Integration
{
    using System;
    
    [Serializable]
    public class IntegrationInstanceDto
    {
        public String IntegrationId
        {
            get;
            set;
        }
        
        public String Description
        {
            get;
            set;
        }
        
        public Int64 NextInstance
        {
            get;
            set;
        }
        
        public String ConfigurationFile
        {
            get;
            set;
        }
        
        public Boolean IsPaused
        {
            get;
            set;
        }
        
        public DateTime LastRunDate
        {
            get;
            set;
        }

        public Int32 MaxInstances
        {
            get;
            set;
        }
    }
}

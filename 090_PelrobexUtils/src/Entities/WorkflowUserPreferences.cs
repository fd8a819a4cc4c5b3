/*
 * Per-user workflow settings, keyed by UserId. They record whether the user is limited to workflow
 * or is a workflow admin, how often notifications arrive, and an out-of-office reassignment to
 * another user between a start and an end time. User writes its own UserId here when this object
 * is assigned as its WorkflowPreferences, while the User reference below is a separate property.
 * Initialise gives the reassignment window a fixed past time and blanks the target user.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    public class WorkflowUserPreferences : CRUDDomainObject<WorkflowUserPreferences>
    {
        #region Constructors

        public WorkflowUserPreferences()
        {
            Initialise();
        }

        public WorkflowUserPreferences(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Properties
        [Description("User Id")]
        public virtual string UserId
        {
            get;
            set;
        }
    
        [Description("Whether or not the user is allowed to log-in only for Workflow purposes")]
        public virtual bool WorkflowOnlyUser { get; set; }

        [Description("Notification interval for the user e.g., immedate, hourly, daily etc")]
        public virtual NotificationInterval NotificationInterval { get; set; }

        /// <summary>
        /// Holds the target user's id as a string, and it starts empty.
        /// </summary>
        [Description("Forward workflow authorisations to this user when out of office")]
        public virtual string ReassignAuthorisationsTo { get; set; }

        [Description("Start time for reassignment")]
        public virtual DateTime ReassignStart { get; set; }

        [Description("End time for reassignment")]
        public virtual DateTime ReassignEnd { get; set; }
        
        [Description("Whether the user is able to administer the workflow portal")]
        public virtual bool WorkflowAdmin { get; set; }

        [Description("Associated user")]
        public virtual User User { get; set; }

        [Description("Version Number.")]
        public virtual byte[] Version
        {
            get;
            set;
        }

        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[]
                {
                    GetType().GetProperty( "UserId" )
                };
        }

        private void Initialise()
        {
            // The literal has DateTimeKind.Unspecified, which ToUniversalTime treats as local, so
            // the stored value depends on the machine's zone. At UTC+2 it is two hours earlier
            // than the literal, and at UTC-5 it is five hours later.
            ReassignStart = new DateTime(1990, 01, 01, 0, 0, 0).ToUniversalTime();
            ReassignEnd = new DateTime(1990, 01, 01, 0, 0, 0).ToUniversalTime();
            NotificationInterval = Entities.NotificationInterval.Immediate;
            ReassignAuthorisationsTo = string.Empty;
        }
    }
}

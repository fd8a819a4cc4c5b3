using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.Membership;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.Workflow
{
    /// <summary>
    /// Represents the additional personalisation properties that are attached to a specific user in the system (taken
    /// from the <see cref="User"/> class) that are associated with the Pelrobex.WorkflowController service.
    /// </summary>
    /// <remarks>Betweem them, the other web personalisation tables are aimed to support all the features of the 
    /// Pelrobex Web, in order that this project can be self-contained</remarks>
    public class WorkflowUserPreferences : CRUDDomainObject<WorkflowUserPreferences>
    {
        #region Construction and Initialisation
        /// <summary>
        /// Used when NHibernate materialises the entity. Initialise fills in the defaults.
        /// </summary>
        public WorkflowUserPreferences()
        {
            Initialise();
        }

        /// <summary>
        /// Session-aware constructor. It applies the same defaults as the parameterless one.
        /// </summary>
        public WorkflowUserPreferences(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }
        #endregion

        #region Primitive Model Properties

        /// <summary>
        /// Gets and sets the id of the target user who wishes to receive notifications from the workflow
        /// system.
        /// </summary>
        /// <remarks>This is the PK of the table (which is also an FK to the Users PK)</remarks>
        public virtual string UserId { get; set; }

        /// <summary>
        /// True if the user is only be assigned to workflows ever, and nothing else.  If so then various special assumptions can be made
        /// by the system to act optimisticly with resoect to their authorisation.
        /// </summary>
        public virtual bool WorkflowOnlyUser { get; set; }

        /// <summary>
        /// The frequency of email notification this specific user has chosen from among those available to them.  If this is in a small finite list
        /// then it will be an enum type.
        /// </summary>
        public virtual NotificationInterval NotificationInterval { get; set; }

        /// <summary>
        /// Gets and sets the the reassignment property that nominates the other user that the user wishes to reassign
        /// approvals to, when they are away from work.  This is remembered in the repository and kept up to date by
        /// the workflow system.
        /// </summary>
        /// <remarks>This property is checked in real-time (not scheduled) at the time the record to which the user could
        /// be assigned is created.  If it is set then the "reassign" user becomes the instance assigned to the process,
        /// and the process continues exactly as it normally would have done.  The reassignment setting is it self also
        /// checked in real-time.</remarks>
        public virtual string ReassignAuthorisationsTo { get; set; }

        /// <summary>
        /// Gets and sets the start period of optional day-entered auto reassignment date.
        /// </summary>
        public virtual DateTime ReassignStart { get; set; }

        /// <summary>
        /// Gets and sets the end period of optional day-entered auto reassignment date.
        /// </summary>
        public virtual DateTime ReassignEnd { get; set; }
        
        /// <summary>
        /// True if the user is a designated workflow admin and can change anything in the system
        /// </summary>
        public virtual bool WorkflowAdmin { get; set; }
        
        /// <summary>
        /// Represents the system user with the same userId as the primary key for this objec.
        /// </summary>
        public virtual User User { get; set; }
        
        /// <summary>
        /// Concurrency tokenRepresents the number of times the object has been written to the database
        /// </summary>
        public virtual byte[] Version { get; set; }
        #endregion
        
        /// <summary>
        /// Identity is UserId alone, which matches the single-column primary key shared with the
        /// user.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            // The lookup is by property name, so renaming UserId needs this string changed to
            // match.
            return new []{ GetType().GetProperty("UserId") };
        }

        /// <summary>
        /// Sets defaults so that a new preferences row has no null fields.
        /// </summary>
        private void Initialise()
        {
            // The 1990-01-01 start and end values form an empty window well in the past, so a
            // default row never reassigns. ToUniversalTime converts from the machine's local zone,
            // so the stored instant depends on the server's offset.
            ReassignStart = new DateTime(1990, 1, 1).ToUniversalTime();
            ReassignEnd = new DateTime(1990, 1, 1).ToUniversalTime();
            // Users get immediate notifications until they choose otherwise.
            NotificationInterval = NotificationInterval.Immediate;
            // An empty string means no reassignment target. It also fits the 60-character column
            // without being null.
            ReassignAuthorisationsTo = string.Empty;
        }
    }
}

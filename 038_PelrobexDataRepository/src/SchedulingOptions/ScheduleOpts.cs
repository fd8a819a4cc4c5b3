using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Data.Repository.OM;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    /// <summary>
    /// Holds the single pause-all-schedules setting kept per tenant.
    /// </summary>
    [Serializable]
    public class ScheduleOpts : CRUDDomainObject<ScheduleOpts>
    {
        public const int KEY_ID = 1;

        #region Properties

        public virtual int Id { get; set; }

        public virtual bool PauseSchedules { get; set; }

        /// <summary>
        /// The weekly active-times grid (672 cells of '1' active / '0' blacked out); null when every hour is active.
        /// </summary>
        public virtual string ActiveGrid { get; set; }

        public virtual bool AllowRunNowInBlackout { get; set; }

        /// <summary>
        /// Days of audit rows the scheduler keeps; zero or less keeps them all.
        /// </summary>
        public virtual int AuditRetainedDays { get; set; }

        #endregion

        #region Constructors

        public ScheduleOpts()
        {
            Initialise();
        }

        public ScheduleOpts(ISessionBuilder sessionBuilder) : base(sessionBuilder)
        {
            Initialise();
        }

        #endregion

        #region Private methods

        private void Initialise()
        {

        }

        #endregion
        #region Classification

        /// <summary>
        /// Equality and hashing use only Id; PauseSchedules does not take part.
        /// </summary>
        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new List<PropertyInfo>
            {
                GetType().GetProperty(nameof(Id))
            };
        }
        #endregion
    }
}

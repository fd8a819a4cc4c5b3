/*
 * Persisted schedule options with a single PauseSchedules switch, keyed by an integer Id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Pelrobex.Utils.OM;

namespace Pelrobex.Utils.Entities
{
    [Serializable]
    public class ScheduleOpts : CRUDDomainObject<ScheduleOpts>
    {
        /// <summary>
        /// Initialise is empty and does not apply KEY_ID, so a new instance has Id 0 until a caller
        /// assigns it. SysOpts, by contrast, sets its key in Initialise.
        /// </summary>
        public const int KEY_ID = 1;

        public ScheduleOpts() { Initialise(); }

        public ScheduleOpts(ISessionBuilder sessionBuilder)
            : base(sessionBuilder)
        {
            Initialise();
        }

        #region Properties
        public virtual int Id { get; set; }
        public virtual bool PauseSchedules { get; set; }
        #endregion

        protected override IEnumerable<PropertyInfo> GetTypeSpecificSignatureProperties()
        {
            return new[] {
                    this.GetType().GetProperty("Id")
                };
        }

        #region Initialisation

        private void Initialise()
        {
        }

        #endregion
    }
}

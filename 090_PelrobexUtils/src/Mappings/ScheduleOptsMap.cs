#region Using Directives

using Pelrobex.Utils.Entities;

#endregion

namespace Pelrobex.Utils.Mappings
{
    /// <summary>
    /// NHibernate ORM mapping class for <see cref="ScheduleOpts"/>.
    /// </summary>
    public class ScheduleOptsMap : FluentNHibernate.Mapping.ClassMap<ScheduleOpts>
    {
        /// <summary>
        /// Table identifier for main table.
        /// </summary>
        public const string TABLE_ID = "SCHEDOPTS";

        /// <summary>
        /// Column name id.
        /// </summary>
        public const string FIELD_ID = "ID";

        /// <summary>
        /// Column name pause schedule.
        /// </summary>
        public const string FIELD_PAUSE = "PAUSESCHED";

        /// <summary>
        /// Initializes a new instance of the <see cref="ScheduleOptsMap"/> class.
        /// </summary>
        public ScheduleOptsMap()
        {
            // This table holds the scheduler's pause setting under an identifier that the caller
            // chooses.
            this.Table(TABLE_ID);
            // The identifier is assigned, never generated, so callers must set Id before saving;
            // NHibernate cannot tell a new row from an existing one by a generated value here.
            this.Id(x => x.Id, FIELD_ID).Unique().GeneratedBy.Assigned();
            // The pause flag is required, so every row states explicitly whether schedules are
            // paused.
            this.Map(x => x.PauseSchedules).Column(FIELD_PAUSE).Not.Nullable();
        }
    }
}

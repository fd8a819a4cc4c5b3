/*
 * Converts scheduling options in both directions. Two methods build a fresh object on the other
 * side, and two write a DTO onto an already loaded entity. The entity-to-DTO and DTO-to-new-entity
 * methods copy all five fields as they are, Id included, with no defaults or checks.
 */
using Pelrobex.Data.Model.SchedulingOptions;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    /// <summary>
    /// Copies the fields between the stored options row and its transfer form.
    /// </summary>
    public static class SchedulingOptionsMapper
    {
        public static SchedulingOptionsDto Build(ScheduleOpts schedulingOption)
        {
            return new SchedulingOptionsDto
            {
                Id = schedulingOption.Id,
                PauseSchedules = schedulingOption.PauseSchedules,
                ActiveGrid = schedulingOption.ActiveGrid,
                AllowRunNowInBlackout = schedulingOption.AllowRunNowInBlackout,
                AuditRetainedDays = schedulingOption.AuditRetainedDays
            };
        }
       
        /// <summary>
        /// The save handler's insert path uses this; a DTO Id of zero is copied as zero.
        /// </summary>
        public static ScheduleOpts Build(SchedulingOptionsDto schedulingOption)
        {
            return new ScheduleOpts
            {
                Id = schedulingOption.Id,
                PauseSchedules = schedulingOption.PauseSchedules,
                ActiveGrid = schedulingOption.ActiveGrid,
                AllowRunNowInBlackout = schedulingOption.AllowRunNowInBlackout,
                AuditRetainedDays = schedulingOption.AuditRetainedDays
            };
        }

        /// <summary>
        /// Overwrites the tracked row in place and returns that same instance, so the session keeps
        /// tracking it. An id of zero names no row and leaves the row's key as it is.
        /// </summary>
        public static ScheduleOpts Build(SchedulingOptionsDto schedulingOption, ScheduleOpts schedulingOptionDb)
        {
            // For example, a stored row with Id 1 and a DTO with Id 0 leaves the row at 1, while a
            // DTO with Id 3 rewrites it to 3.
            if (schedulingOption.Id != 0) { schedulingOptionDb.Id = schedulingOption.Id; }
            schedulingOptionDb.PauseSchedules = schedulingOption.PauseSchedules;
            // ActiveGrid is copied even when null, so a null grid in the DTO clears the stored
            // one.
            schedulingOptionDb.ActiveGrid = schedulingOption.ActiveGrid;
            schedulingOptionDb.AllowRunNowInBlackout = schedulingOption.AllowRunNowInBlackout;
            schedulingOptionDb.AuditRetainedDays = schedulingOption.AuditRetainedDays;
  
            return schedulingOptionDb;
        }
        
        /// <summary>
        /// Performs the same writes as the overload above, field for field, and returns the same
        /// tracked instance.
        /// </summary>
        public static ScheduleOpts BuildForOAuthUpdate(SchedulingOptionsDto schedulingOption, ScheduleOpts schedulingOptionDb)
        {
            if (schedulingOption.Id != 0) { schedulingOptionDb.Id = schedulingOption.Id; }
            schedulingOptionDb.PauseSchedules = schedulingOption.PauseSchedules;
            schedulingOptionDb.ActiveGrid = schedulingOption.ActiveGrid;
            schedulingOptionDb.AllowRunNowInBlackout = schedulingOption.AllowRunNowInBlackout;
            schedulingOptionDb.AuditRetainedDays = schedulingOption.AuditRetainedDays;

            return schedulingOptionDb;
        }
        
        
    }
}

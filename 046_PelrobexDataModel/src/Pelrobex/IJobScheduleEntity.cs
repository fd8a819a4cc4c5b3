using System;
using Pelrobex.Resources;

namespace Pelrobex
{
    /// <summary>
    /// A schedule entry the scheduler can time and run: the job to start, who it runs as, and
    /// when and how often it fires.
    /// </summary>
    public interface IJobScheduleEntity
    {
        int Id { get; }
        int TenantId { get; }
        string JobId { get; }
        string Description { get; }
        string UniqueClientId { get; }
        string LogonUser { get; }
        string Password { get; }
        JobScheduleFrequency Frequency { get; }
        int SecondInterval { get; }
        int MinuteInterval { get; }
        int HourInterval { get; }
        int DayInterval { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
    }
}

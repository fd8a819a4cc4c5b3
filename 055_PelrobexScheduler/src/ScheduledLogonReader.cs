using System;
using System.Security;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Security;

namespace Pelrobex.Scheduler
{
    /// <summary>
    ///   Unprotects the run-as password stored on a job schedule.
    /// </summary>
    public sealed class ScheduledLogonReader
    {
        private readonly ISecretProtector _protector;

        private ScheduledLogonReader(ISecretProtector protector, string table, string column)
        {
            // Rejecting null here means Read never meets a null protector.
            _protector = protector ?? throw new ArgumentNullException(nameof(protector));
            Table = table;
            Column = column;
        }

        /// <summary>The table the password column lives on.</summary>
        public string Table { get; }

        /// <summary>The password column ("PASSWORD").</summary>
        public string Column { get; }

        /// <summary>Read the scheduled-interval run-as password.</summary>
        public static ScheduledLogonReader ForSchedules(ISecretProtector protector)
        {
            // Table and column become part of the unprotect context, so they must match the names
            // used when the value was protected.
            return new ScheduledLogonReader(protector, "SCHEDULES", "PASSWORD");
        }

        /// <summary>Read the file-event run-as password.</summary>
        public static ScheduledLogonReader ForFileEvents(ISecretProtector protector)
        {
            return new ScheduledLogonReader(protector, "FILEEVENTS", "PASSWORD");
        }

        /// <summary>
        ///   Unprotect the caller's stored password against its tenant + table +
        ///   column.
        /// </summary>
        /// <param name="entity">The job schedule (scheduled-interval or file-event row).</param>
        /// <returns>The run-as password as a SecureString.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="entity"/> is null.</exception>
        public SecureString Read(IJobScheduleEntity entity)
        {
            if (entity is null)
                throw new ArgumentNullException(nameof(entity));

            // A missing password is unprotected as an empty string rather than rejected. What
            // comes back for it is the protector's own rule.
            string protectedValue = entity.Password ?? string.Empty;
            // The context binds tenant, table and column. A value protected under one tenant or
            // table will not match the context of another.
            string plain = _protector.Unprotect(
                protectedValue,
                new SecretContext(entity.TenantId, Table, Column));

            return SecureStringUtil.ConvertFromPlain(plain);
        }
    }
}

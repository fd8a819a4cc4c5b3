/*
 * Static checks for scheduling option values; each check throws a plain Exception with a
 * RepositoryRsrc message on bad input and returns normally otherwise.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.SchedulingOptions
{
    public static class SchedulingOptionsValidator
    {
        public const int ACTIVE_GRID_LENGTH = 672;

        public static void ValidateAuditRetainedDays(int auditRetainedDays)
        {
            // Zero is accepted; only negative day counts fail.
            if (auditRetainedDays < 0)
            {
                throw new Exception(RepositoryRsrc.SCHEDULINGOPTIONS_INVALID_AUDITRETAINEDDAYS);
            }
        }

        public static void ValidateActiveGrid(string? activeGrid)
        {
            // Null or empty means no grid is given, so it passes without any length or character
            // checks.
            if (string.IsNullOrEmpty(activeGrid))
            {
                return;
            }

            // Any other length, for example 671 or 673 characters, is rejected before the
            // characters are scanned.
            if (activeGrid.Length != ACTIVE_GRID_LENGTH)
            {
                throw new Exception(RepositoryRsrc.SCHEDULINGOPTIONS_INVALID_ACTIVEGRID);
            }

            // 672 chars, each one '0' or '1'.
            foreach (var c in activeGrid)
            {
                if (c != '0' && c != '1')
                {
                    throw new Exception(RepositoryRsrc.SCHEDULINGOPTIONS_INVALID_ACTIVEGRID);
                }
            }
        }
    }
}

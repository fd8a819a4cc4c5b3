/*
 * Joins tenant id, job id and transform hash with underscores; for example 7, "J1" and "abc" give
 * "7_J1_abc".
 */
using System.Security.Claims;

namespace Pelrobex.InternalServices.DataService.Services
{
    public static class TransformCancellationKey
    {
        public static string For(int tenantId, string jobId, string transformHash) => $"{tenantId}_{jobId}_{transformHash}";
    }
}

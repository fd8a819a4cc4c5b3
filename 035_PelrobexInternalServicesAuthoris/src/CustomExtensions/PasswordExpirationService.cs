using Microsoft.AspNetCore.Identity;
using Pelrobex.Authorization.DatabaseManagement.Models;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;

namespace Pelrobex.InternalServices.Authorisation.CustomExtensions
{
    /// <summary>
    /// Evaluates whether a given user's password has exceeded the rotation
    /// period configured on the first SYSOPTS row.
    /// </summary>
    public class PasswordExpirationService
    {
        private readonly IConfigurationProvider _configurationProvider;

        public PasswordExpirationService(IConfigurationProvider configurationProvider)
        {
            _configurationProvider = configurationProvider;
        }

        /// <summary>
        /// Returns the configured expiration in days, or 0 when disabled.
        /// </summary>
        public int GetExpirationDays()
        {
            // A missing row, a NULL value or any read failure returns 0, which
            // IsPasswordChangeRequired treats as no expiry.
            try
            {
                PelrobexDatabaseUtilities database = new PelrobexDatabaseUtilities(_configurationProvider);
                using var result = database.RetrieveTable("SYSOPTS");
                if (result.Rows.Count > 0 && result.Rows[0]["PASSWORDEXPIRATIONDAYS"] != DBNull.Value)
                {
                    return Convert.ToInt32(result.Rows[0]["PASSWORDEXPIRATIONDAYS"]);
                }
            }
            catch
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns true when the rotation switch has been turned on in SYSOPTS.
        /// </summary>
        public bool IsPasswordRotationEnabled()
        {
            // The same fallbacks return false, so rotation stays off unless the flag can be read
            // and is set.
            try
            {
                PelrobexDatabaseUtilities database = new PelrobexDatabaseUtilities(_configurationProvider);
                using var result = database.RetrieveTable("SYSOPTS");
                if (result.Rows.Count > 0 && result.Rows[0]["PASSWORDROTATIONENABLED"] != DBNull.Value)
                {
                    return Convert.ToBoolean(result.Rows[0]["PASSWORDROTATIONENABLED"]);
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Indicates whether the supplied user must change their password before continuing.
        /// </summary>
        public bool IsPasswordChangeRequired(ApplicationUser? user)
        {
            if (user is null)
            {
                return false;
            }

            // The per-user flag forces a change regardless of the rotation settings.
            if (user.MustChangePassword)
            {
                return true;
            }

            // This check and GetExpirationDays each read SYSOPTS separately, so one call can query
            // the table twice.
            if (!IsPasswordRotationEnabled())
            {
                return false;
            }

            int expirationDays = GetExpirationDays();
            if (expirationDays <= 0)
            {
                return false;
            }

            // A user with no recorded change date never expires through rotation.
            if (!user.LastPasswordChangedDate.HasValue)
            {
                return false;
            }

            // Example: a password changed at time T with 90 days expires at T plus 90 days, and
            // from that exact instant a change is required. The stored date must be UTC to compare
            // correctly.
            DateTime expiresOn = user.LastPasswordChangedDate.Value.AddDays(expirationDays);
            return DateTime.UtcNow >= expiresOn;
        }
    }
}

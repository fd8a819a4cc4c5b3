/*
 * Carries the inputs for creating a tenant, turns the optional Version text into a
 * TenantVersionTypes value, and masks the password in ToString.
 */
using System;

#nullable enable

namespace Pelrobex.InternalServices.Authorisation.AuthP.PermissionsCode
{
    public class CreateTenantDto
    {
        public string TenantName { get; set; } = null!;
        

        public string Email { get; set; } = null!;

        public string? Password { get; set; } = null!;

        public string? Version { get; set; }

        /// <summary>
        /// Returns NotSet if Version is not set
        /// </summary>
        /// <returns></returns>
        public TenantVersionTypes GetTenantVersionType()
        {
            // A null, empty or whitespace Version gives NotSet. Otherwise Enum.Parse needs an
            // exact, case-sensitive member name such as "Pro", and throws ArgumentException for
            // unknown text such as "pro" or "Gold".
            return string.IsNullOrWhiteSpace(Version) 
                ? TenantVersionTypes.NotSet 
                : Enum.Parse<TenantVersionTypes>(Version);
        }

        public override string ToString() =>
            $"{nameof(TenantName)}: {TenantName}, {nameof(Email)}: {Email}, {nameof(Password)}: ********, {nameof(Version)}: {Version}";
    }
}

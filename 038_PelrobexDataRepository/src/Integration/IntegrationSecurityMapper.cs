/*
 * Copies values between IntegrationSecurity entities and IntegrationSecurityDto in both
 * directions. The three Build overloads turn an entity into a new DTO, a DTO into a new entity, or
 * copy a DTO onto an existing entity. Each first passes its arguments to CheckArgumentNotNull.
 * Only Id, ApplicationId, RoleId and UserId are copied. The IntegrationInstance link is never set
 * here, so a caller building an entity must attach it.
 */
using Pelrobex.Utils;
using Pelrobex.Data.Repository.Integration;
using Pelrobex.Data.Model.Integration;

namespace Pelrobex.Data.Repository.Integration
{
    public static class IntegrationSecurityMapper
    {
        public static IntegrationSecurityDto Build(IntegrationSecurity integrationSecurity)
        {
            integrationSecurity.CheckArgumentNotNull(nameof(integrationSecurity));

            return new IntegrationSecurityDto()
            {
                Id = integrationSecurity.Id,
                ApplicationId = integrationSecurity.ApplicationId,
                RoleId = integrationSecurity.RoleId,
                UserId = integrationSecurity.UserId
            };
        }

        /// <summary>
        /// The new entity's constructor sets defaults, and the initializer then overwrites all four
        /// copied values with the DTO's.
        /// </summary>
        public static IntegrationSecurity Build(IntegrationSecurityDto integrationSecurityDto)
        {
            integrationSecurityDto.CheckArgumentNotNull(nameof(integrationSecurityDto));

            return new IntegrationSecurity()
            {
                Id = integrationSecurityDto.Id,
                ApplicationId = integrationSecurityDto.ApplicationId,
                RoleId = integrationSecurityDto.RoleId,
                UserId = integrationSecurityDto.UserId
            };
        }

        /// <summary>
        /// Id is copied as well, so the DTO's id replaces the entity's own id. The same instance
        /// that was passed in is returned.
        /// </summary>
        public static IntegrationSecurity Build(IntegrationSecurityDto integrationSecurityDto, IntegrationSecurity integrationSecurity)
        {
            integrationSecurityDto.CheckArgumentNotNull(nameof(integrationSecurityDto));
            integrationSecurity.CheckArgumentNotNull(nameof(integrationSecurity));

            integrationSecurity.Id = integrationSecurityDto.Id;
            integrationSecurity.ApplicationId = integrationSecurityDto.ApplicationId;
            integrationSecurity.RoleId = integrationSecurityDto.RoleId;
            integrationSecurity.UserId = integrationSecurityDto.UserId;

            return integrationSecurity;
        }
    }
}

/*
 * Copies the four shared fields (id, description, headers and test URL) between
 * BasicHttpAuthEntity and BasicAuthDto. It works in both directions and can also write onto an
 * existing entity. Version and TenantId are never set here.
 */
using Pelrobex.Data.Model.BasicAuth;

namespace Pelrobex.Data.Repository.BasicAuth
{
    public static class BasicAuthMapper
    {
        // Convert from Entity to Dto
        public static BasicAuthDto Build(BasicHttpAuthEntity basicAuthEntity)
        {
            return new BasicAuthDto
            {
                BasicAuthId = basicAuthEntity.BasicAuthId,
                Description = basicAuthEntity.Description,
                Headers = basicAuthEntity.Headers,
                TestUrl = basicAuthEntity.TestUrl
            }; 
        }
 
        // Convert from Dto to Entity
        public static BasicHttpAuthEntity Build(BasicAuthDto basicAuthDto)
        {
            return new BasicHttpAuthEntity
            {
                BasicAuthId = basicAuthDto.BasicAuthId,
                Description = basicAuthDto.Description,
                Headers = basicAuthDto.Headers,
                TestUrl = basicAuthDto.TestUrl
            };
        }


        // Update Entity with values from Dto
        public static BasicHttpAuthEntity Build(this BasicHttpAuthEntity basicAuthEntity, BasicAuthDto basicAuthDto)
        {
            basicAuthEntity.BasicAuthId = basicAuthDto.BasicAuthId;
            basicAuthEntity.Description = basicAuthDto.Description;
            basicAuthEntity.Headers = basicAuthDto.Headers;
            basicAuthEntity.TestUrl = basicAuthDto.TestUrl;
        
            return basicAuthEntity;
        }
    }
}

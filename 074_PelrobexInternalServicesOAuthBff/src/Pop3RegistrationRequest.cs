/*
 * Wraps a PopEssenceDto, not the PopDto that Pop3MergeRequest carries.
 */
using Pelrobex.Data.Model.Pop;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class Pop3RegistrationRequest
    {
        public PopEssenceDto Entity { get; set; }
    }
}

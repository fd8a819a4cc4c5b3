/*
 * Wraps an OAuthViewModelDto, where OAuthRegistrationRequest wraps an OAuthDto.
 */
using Pelrobex.Data.Model.OAuth;

namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class OAuthRegistrationViewModelRequest
    {
        public OAuthViewModelDto Entity { get; set; }
    }
}

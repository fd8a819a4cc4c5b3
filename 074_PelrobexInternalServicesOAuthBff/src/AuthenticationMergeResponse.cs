/*
 * A generic wrapper carrying one Entity whose type the caller chooses.
 */
namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class AuthenticationMergeResponse<T>
    {
        public T Entity { get; set; }
    }
}

/*
 * Holds one string constant, the relative page path for authorisation results.
 */
namespace Pelrobex.InternalServices.OAuthBff.Model
{
    public class ApiConstants
    {
        public const string RESULT_RETURN_PAGE = "Setup/Authorisation/AuthorisationResult";
    }
}

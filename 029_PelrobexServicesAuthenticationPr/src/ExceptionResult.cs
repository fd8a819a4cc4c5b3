/*
 * Pairs an error type with its message for reporting a failure.
 */
namespace Pelrobex.Services.AuthenticationProxy.Model
{
    public class ExceptionResult
    {
        public string ErrorType { get; set; }
        public string ErrorMessage { get; set; }
    }
}

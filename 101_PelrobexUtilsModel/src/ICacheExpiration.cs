/*
 * Holds a settable expiration time, counted in milliseconds as an int.
 */
namespace Pelrobex.Utils.Model {
    public interface ICacheExpiration {
        int ExpirationTimeInMilliseconds { get; set; }
    }
}

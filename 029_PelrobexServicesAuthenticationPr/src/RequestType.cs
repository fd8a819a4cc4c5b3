/*
 * Defines the two authorisation operations and the provider names a client may name as its type.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelrobex.Services.AuthenticationProxy.Model
{
    /// <summary>
    /// GetToken has value 0 and RefreshToken 1, so a default-initialised field of this enum reads
    /// as GetToken.
    /// </summary>
    public enum AuthorisationRequestType
    {
        GetToken,
        RefreshToken
    }

    public class RequestType
    {
        public const string AMAZON_SP = "AmazonSP";
        public const string AZURE = "Azure";
        public const string CONCUR = "Concur";
		public const string CONFIGURABLE = "Configurable";
        public const string GOOGLE = "Google";
        public const string SAGE_200_ONLINE = "Sage200Online";
        public const string SALESFORCE = "Salesforce";
        public const string SHOPEE = "Shopee";
        public const string SHOPIFY = "Shopify";
        /// <summary>
        /// Initialised once with no setter, so the array reference stays fixed and lists all nine
        /// provider constants above, in the same order.
        /// </summary>
        public static string[] AllowedClientTypes { get; } = new[] {
            AMAZON_SP,
            AZURE,
            CONCUR, 
			CONFIGURABLE, 
            GOOGLE, 
            SAGE_200_ONLINE,
            SALESFORCE, 
            SHOPEE,
            SHOPIFY
        };
    }
}

namespace Pelrobex.Authorization.Data.Models.Responses
{
    /// <summary>
    /// The client id and plain secret of an HTTP listener partner, as returned when the partner is
    /// provisioned or its secret rotated.
    /// </summary>
    public class HttpListenerPartnerCredentialsResponse
    {
        public HttpListenerPartnerCredentialsResponse(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
    }
}

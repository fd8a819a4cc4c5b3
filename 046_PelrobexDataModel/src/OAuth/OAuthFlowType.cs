namespace Pelrobex.Data.Model.OAuth
{
    /// <summary>
    /// The OAuth grant a definition uses: two-legged client credentials, or the three-legged
    /// authorisation-code flow. Aliases have the value of the one they stand for.
    /// </summary>
    public enum OAuthFlowType
    {
        ClientCredentials = 0,
        AuthorizationCode = 1,
        TwoLegged = ClientCredentials,
        ThreeLegged = AuthorizationCode,
        AuthCode = AuthorizationCode
    }
}

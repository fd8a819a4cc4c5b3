namespace Pelrobex.Data.Transform.HttpListener.Authentication;

/*
 *  Names of the listener policy scheme and authentication schemes.
 */
public static class ListenerAuthenticationSchemes
{
    /// <summary>
    /// BASIC_SCHEME must stay equal to the literal the selector returns.
    /// </summary>
    public const string POLICY_SCHEME = "Listener";
    public const string BASIC_SCHEME = "Basic";
    public const string BEARER_SCHEME = "ListenerBearer";
    public const string UNAUTHENTICATED_SCHEME = "ListenerUnauthenticated";
}

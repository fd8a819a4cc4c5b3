namespace Pelrobex.Data.Model.Pop
{
    /// <summary>
    /// Whether a POP3 connection is plain or TLS from the first byte. Callers name the two values
    /// in several ways; each alias has the value of the one it stands for.
    /// </summary>
    public enum PopServerProtocol
    {
        Unsecured = 0,
        TLS = 1,
        POP3 = Unsecured,
        Pop3 = Unsecured,
        POPPlain = Unsecured,
        TLSPOP3 = TLS,
        Pop3Ssl = TLS,
        POPSL = TLS
    }
}

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// The kinds of session builder SessionBuilderFactory hands out; each builder reports its own kind.
    /// </summary>
    public enum SessionBuilderType
    {
        HttpNonContextual = 1,
        HttpContextual = 2,
        NonHttp = 3,
        WcfContextual = 4,
        ThreadStatic = 5
    }
}

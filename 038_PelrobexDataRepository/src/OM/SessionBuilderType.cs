/*
 * Kinds of session builder, numbered from 1, so zero matches no member.
 */
namespace Pelrobex.Data.Repository.OM
{
    public enum SessionBuilderType
    {
        HttpNonContextual = 1,
        HttpContextual = 2,
        NonHttp = 3,
        WcfContextual = 4,
        ThreadStatic = 5
    }
}

/*
 * The non-zero values are powers of two, so options combine bitwise, and None is zero.
 */
namespace Pelrobex.Data.Repository.WebBehaviours
{
    public enum GetWebBehaviourOptions
    {
        None = 0,
        Authentication = 1,
        NoChildren = 2,
        IncludeHeaders = 4
    }
}

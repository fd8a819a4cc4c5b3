/*
 * Two custom field kinds with explicit values 1 and 2, so a default zero matches neither.
 */
namespace Pelrobex.Connectors.Intacct
{
    public enum CustomFieldType
    {
        Custom = 1,
        UserDefined = 2
    }
}

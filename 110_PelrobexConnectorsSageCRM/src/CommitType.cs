/*
 * Lists three commit modes, numbered explicitly from zero to two.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Log;

namespace Pelrobex.Connectors.SageCRM
{
    internal enum CommitType
    {
        Immediate = 0,
        Nested = 1,
        Never = 2
    }
}

/*
 * Two states, open or closed; Closed is the default value, 0.
 */
namespace Pelrobex.Data.Transform;

public enum TransactionSelectorState
{
    Closed,
    Open
}

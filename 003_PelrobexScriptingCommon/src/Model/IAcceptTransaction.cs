/*
 * Marks a loader that should receive the current data transaction.
 */
using Transaction = Pelrobex.Data.Transform.Transaction;

namespace Pelrobex.Scripting.Common.Model
{
    public interface IAcceptTransaction { Transaction Transaction { get; set; } }
}

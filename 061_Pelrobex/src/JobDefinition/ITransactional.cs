/*
 * Begin, commit and roll back contract for grouped changes.
 */
namespace Pelrobex.JobDefinition
{
    public interface ITransactional
    {
        void BeginTransaction();
        void CommitChanges();
        void RollBack();
    }
}

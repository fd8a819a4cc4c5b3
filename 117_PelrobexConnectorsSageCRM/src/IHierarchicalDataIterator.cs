/*
 * A cursor over nested records, hidden from COM, that steps through records, reads field values,
 * and moves to child or parent levels.
 */
namespace Pelrobex.Connectors.SageCRM
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public interface IHierarchicalDataIterator
    {
        int RecordCount
        {
            get;
        }

        string Source
        {
            get;
        }

        bool MoveNext();

        string[] GetValues(string[] fieldIds);

        bool MoveChild(string recordId);

        bool MoveParent();
    }
}

/*
 * Declares a COM-hidden contract for walking hierarchical records: step through siblings, read
 * field values, and move into children or back up.
 */
using Pelrobex.Data;
using Pelrobex.Data.Transform;
using Pelrobex.Log;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors.SageCRM
{
    [ComVisible(false)]
    public interface IHierarchicalDataIterator
    {
        int RecordCount { get; }
        string Source { get; }
        bool MoveNext();
        /// <summary>
        /// The caller supplies both arrays, so values is filled in place rather than returned.
        /// </summary>
        void GetValues(string[] fieldIds, object[] values);
        bool MoveChild(string recordId);
        bool MoveParent();
    }
}

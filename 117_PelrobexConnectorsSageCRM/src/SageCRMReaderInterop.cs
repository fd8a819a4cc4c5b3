/*
 * Adapts a hierarchical data iterator to the IReader contract. Initialise sets up system settings
 * for the given system and builds an SDataIterator. Every other member forwards to that iterator,
 * so Initialise must run before any of them.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SageCRM
{
    public class SageCRMReaderInterop : IReader
    {
        #region IReader Members

        private IHierarchicalDataIterator _iterator;

        void IReader.Initialise(TransformDefinition transformDef, bool testMode, SystemConnectorDTO system)
        {
            SystemSettings.Instance.Initialise(system.SystemId);

            // The query generator receives the negation of testMode, so a test run builds it with
            // false.
            _iterator = new SDataIterator(transformDef, new SDataQueryGenerator(!testMode, transformDef), system);
        }

        int IReader.RecordCount
        {
            get { return _iterator.RecordCount; }
        }

        string IReader.Source
        {
            get { return _iterator.Source; }
        }

        bool IReader.MoveNext()
        {
            return _iterator.MoveNext();
        }

        string[] IReader.GetValues(ref string[] fieldIds)
        {
            // The fieldIds array is only forwarded, so the caller's reference is never replaced
            // here despite the ref parameter.
            return _iterator.GetValues(fieldIds);
        }

        bool IReader.MoveChild(string recordId)
        {
            return _iterator.MoveChild(recordId);
        }

        bool IReader.MoveParent()
        {
            return _iterator.MoveParent();
        }

        #endregion
    }
}

/*
 * Applies a field name translator to every record of a transform while this object lives. The
 * constructor sets it on each record, and Dispose removes it from each record present at disposal,
 * so the object suits a using block. The finalizer path removes nothing.
 */
using System;

namespace Pelrobex.JobDefinition
{
    public class FieldNamePropertyTranslator : IDisposable
    {
        private TransformDefinition _tfmDef;
        public FieldNamePropertyTranslator(TransformDefinition tfmDef, NameAttributeIndexer translator)
        {
            tfmDef.TransformRecords().ForEach(recDef => recDef.SetFieldNamePropertyTranslation(translator));
            _tfmDef = tfmDef;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _tfmDef != null)
            {
                _tfmDef.TransformRecords().ForEach(recDef => recDef.RemoveFieldNameTranslator());
            }
        }
        ~FieldNamePropertyTranslator()
        {
            Dispose(false);
        }
    }
}

/*
 * Prepares reader transforms: a transform with no type yet is marked as a read transform. When a
 * parent is given, the transform is linked to it, and its first record is built from the parent's
 * top record through a ReaderTransformAdapter created without an IO controller delegate.
 * ReaderTypeAttribute tags a type with the input reader type it serves.
 */
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class ReaderTransformSetup : ITransformSetup
    {
        public virtual void InitialiseTransform(TransformDefinition transformDef)
        {
            // A type value of 0 counts as unset, and an existing type is left unchanged.
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eRead;
            }
        }

        public virtual void InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            InitialiseTransform(transformDef);
            if (parentTransformDef != null)
            {
                transformDef.ParentId = parentTransformDef.TransformId;
                if (parentTransformDef.TransformRecordCount() > 0)
                {
                    // must do this here since adding parent
                    var tfmAdapter = new ReaderTransformAdapter(transformDef, null);
                    tfmAdapter.AddRecord(parentTransformDef.TopRecordDefinition, parentTransformDef.TopRecordDefinition.RecordId);
                }
            }
        }

    }

    public class ReaderTypeAttribute : System.Attribute
    {
        public ReaderTypeAttribute(eInputReaderType readerType)
        {
            ReaderType = readerType;
        }

        public eInputReaderType ReaderType { get; }
    }
}

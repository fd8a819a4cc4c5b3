/*
 * Sets up a database reader transform once, while its type is still unset. It sets the read type,
 * a DBReaderValidator, the database reader type, non-hierarchical reading, empty on-change
 * position and select field options, the default query timeout and the database IO controller. The
 * two-argument overload ignores the parent.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    public class DBReaderTransformSetup : ITransformSetup
    {
        //-----------------Default Definitions-------------------
        private int QUERY_TIMEOUT_DEFAULT = 30; //30 seconds

        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef)
        {
            if (transformDef.TransformType == (TransformTypes)0)
            {
                transformDef.TransformType = TransformTypes.eRead;
                transformDef.TransformValiditor = new DBReaderValidator();
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT, ((int)eInputReaderType.eDBReader).ToString());
                // Convert.ToInt32(false) stores "0" in the hierarchy option.
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_HEIRARCHICAL_DS, Convert.ToInt32(false).ToString());
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_TRANHDR_ONCHANGEPOS, string.Empty);
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_SELECT_FLDS_OPT, string.Empty);
                // Stored as the text "30".
                transformDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT, QUERY_TIMEOUT_DEFAULT.ToString());

                transformDef.IOController.Type = IOControllerType.eDBController;
            }
        }
        void ITransformSetup.InitialiseTransform(TransformDefinition transformDef, TransformDefinition parentTransformDef)
        {
            ((ITransformSetup)this).InitialiseTransform(transformDef);
        }
    }
}

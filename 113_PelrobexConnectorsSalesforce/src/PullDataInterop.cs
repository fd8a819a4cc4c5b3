using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using Pelrobex.Connectors.Salesforce.Model;
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;

namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Class is used as the interop to
    /// the reader component of the connector API
    /// </summary>
    public class PullDataInterop : JSONReader, IConnectorReader, IBaseReader, ICustomLookup
    {
        /// <summary>
        /// Returned by Source.
        /// </summary>
        private const string SOURCE = "SF Reader";

        private TransformDefinition _transformDef;
        private bool _designMode;

        public string Source { get { return SOURCE; } }

        public List<string> ConnectorFields
        {
            get { return new List<string>(); }
        }

        public void ConnectorFieldValues(string[] fieldIds, object[] values)
        {
            //not used
        }

        /// <summary>
        /// The engine's reader loader creates the reader with these arguments: the import is transposed into the
        /// definition before the base reader is built from it.
        /// </summary>
        public PullDataInterop(TransformDefinition transformDef, bool designMode, SystemConnectorDTO system)
            : base(Transposed(transformDef, system), new SFIOController(transformDef, null, system, designMode), designMode)
        {
            _transformDef = transformDef;
            _designMode = designMode;
        }

        public void Initialise(ITransformAuditController auditController)
        {
        }

        private static TransformDefinition Transposed(TransformDefinition transformDef, SystemConnectorDTO system)
        {
            SetupTransformDefinition(transformDef, GetSystemImport(system, transformDef));
            return transformDef;
        }

        /// <summary>
        /// The import must be transposed into the definition before the IO controller and base
        /// reader are built from it.
        /// </summary>
        public void Initialise(TransformDefinition transformDef, bool designMode, SystemConnectorDTO system)
        {
            SystemImport import = GetSystemImport(system, transformDef);
            SetupTransformDefinition(transformDef, import);
            _transformDef = transformDef;
            _designMode = designMode;
            var io = new SFIOController(_transformDef, null, system, _designMode);
            base.Initialise(_transformDef, io, _designMode, GlobalResources.XML_ATTR_XML_READ_INIT_PATH_OPT);
        }

        private static void SetupTransformDefinition(TransformDefinition transformDef, SystemImport import)
        {
            transformDef.TransformSubType = (int)eInputReaderType.eCustomReader;
            // the import's options (its init path) and its fields' read paths; the records keep their own paths, so the
            // top record reads the query's records from the init path
            transformDef.TransposeSystemImport(import, TranspositionOptions.TransformOptions | TranspositionOptions.FieldAttributes | TranspositionOptions.OverwriteField);
        }

        //Get SystemImport using the source sytem connector with the system from the transformDef
        private static SystemImport GetSystemImport(SystemConnectorDTO system, TransformDefinition tfmDef)
        {
            // The object chosen for this transform serves as the key into the meta document.
            string importId = tfmDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            PullMetaExtender extender = new PullMetaExtender();
            extender.ConnectorSettings = system;

            // Setting ImportType regenerates the meta document for this object, so it must come
            // after ConnectorSettings, which creates the retriever it uses.
            extender.ImportType = importId;
            MetaDataDocument doc = extender.MetaDataDocument;

            return doc[importId];
        }

        /// <summary>
        /// Executes a where on the destination from object and
        /// gets the first result to return back to the transformer
        /// </summary>
        /// <param name="select">List of fields to retrieve in the query</param>
        /// <param name="from">Object </param>
        /// <returns></returns>
        public string[] Lookup(SystemConnectorDTO system, ref string[] select, string from, string where, string value, bool required, Transaction transaction)
        {
            ForceClient client = new ForceClient(system);

            List<string> selectFields = new List<string>(select);

            List<string> results = client.Lookup(selectFields, from, where, value, required);

            return results.ToArray();
        }
    }
}

/*
 * Runs the write side of an Intacct push. Process builds a TransformWrite, gives it a controller
 * made from the definition, the iterator, the IO controller adapter and a writer chosen by the
 * importid option, and then runs it. The adapter's process requester and the HTTP connection are
 * handed on to that writer, which sends the records.
 */
#region Using

using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.FileSystem.Windows;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Windows.Implementation;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.Webservices;

#endregion

namespace Pelrobex.Connectors.Intacct
{
    /// <summary>Writes transformed data to Intacct through its web service.</summary>
    public class PushDataInterop : ITransformProcess
    {
        #region Private Members

        private TransformDefinition _tfmDef;
        private IntacctIOController _adapter;
        private readonly HttpConnection _httpConnection;
        private SystemConnectorDTO _systemConnectorDTO;

        #endregion

        #region Constructor

        public PushDataInterop(TransformDefinition tfmDef, bool designMode, SystemConnectorDTO systemConnectorDTO, eTransformErrorAction errAction,eERPUpdateOperation updateOperation, IntacctIOController ioControllerAdapter, HttpConnection httpConnection)
        {
            _tfmDef = tfmDef;
            _adapter = ioControllerAdapter;
            _httpConnection = httpConnection;
            _systemConnectorDTO = systemConnectorDTO;
        }
        #endregion

        #region ITransformProcess Members

        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            TransformWrite processWrite = new TransformWrite(ConfigurationServices);
            processWrite.CreateController(auditController, _tfmDef, iterator, _adapter, CreateXmlWriter());
            processWrite.Process();
        }
        #endregion

        #region Private Methods

        private IOutputWriter CreateXmlWriter()
        {
            // EXCHANGERATE and CONTACT have their own writers. Every other importid, including
            // document ids that carry a document type, goes to OuterXmlWriter, which picks insert
            // or update per record.
            switch (_tfmDef.Options.GetProperty("importid"))
			{
				case "EXCHANGERATE":
					return new ExchangeRateWriter(typeof(PushDataInterop).Assembly, _systemConnectorDTO, _tfmDef, _adapter.ProcessRequester, _httpConnection);
				case "CONTACT":
					return new ContactWriter(_adapter.ProcessRequester);
				default:
                    return new OuterXmlWriter(typeof(PushDataInterop).Assembly, _systemConnectorDTO, _tfmDef, _adapter.ProcessRequester, _httpConnection);
			}
        }

        private ConfigurationServices ConfigurationServices
        {
            // Builds a new ConfigurationServices over FileSystem and WindowsConfigurationProvider
            // on each read.
            get {return new ConfigurationServices(new FileSystem(), new WindowsConfigurationProvider());}
        }
        #endregion
    }
}

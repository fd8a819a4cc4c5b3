/*
 * Read adapter for Acumatica that hands a transposed transform definition and the IO controller to
 * JSONSteppableReader. For steppable requests, per-record read context and paging state pass
 * through to the AcumaticaIOController. Otherwise those members do nothing, State reads null and
 * SteppableAttribute is empty.
 */
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;
using System.Collections.Generic;

namespace Pelrobex.Connectors.Acumatica
{
    public class PullDataInterop : JSONSteppableReader, IConnectorReader, IBaseReader, ISteppableConnectorAdapter
    {
        private const string SOURCE = "Acumatica Reader";
        private readonly TransformDefinition _transformDef;
        private readonly bool _isSteppable;

        public PullDataInterop(TransformDefinition transformDef, bool designMode, SystemConnectorDTO system, AcumaticaIOController ioControllerAdapter)
            : base(ReadDataTransposer.Transpose(transformDef, ReadUrlGenerator.IsSteppableRequest(transformDef), system), ioControllerAdapter, designMode)
        {
            _transformDef = transformDef;
            // The same test is evaluated again because the base-constructor arguments cannot read
            // instance fields. The stored result then drives every steppable branch below.
            _isSteppable = ReadUrlGenerator.IsSteppableRequest(_transformDef);
        }

        public void Initialise(ITransformAuditController auditController)
        {
        }

        public string Source => SOURCE;

        /// <summary>
        /// A new empty list is returned on each read.
        /// </summary>
        public List<string> ConnectorFields => new List<string>();

        public void ConnectorFieldValues(string[] fieldIds, object[] values)
        {
        }

        /// <summary>
        /// Only steppable reads expose the insert-URL attribute name. Other reads give an empty
        /// string.
        /// </summary>
        public string SteppableAttribute => _isSteppable ? GlobalResources.XML_ATTR_HTTP_IO_CTL_INSERT_URL : string.Empty;

        /// <summary>
        /// Casts the base's _iocCtrl to AcumaticaIOController. The constructor receives that type,
        /// and only steppable requests reach the cast.
        /// </summary>
        public void SetReadContext(string recordId, List<TransformTaskFieldReplacement> replacements)
        {
            if (_isSteppable)
            {
                (_iocCtrl as AcumaticaIOController).SetReadContext(recordId, replacements);
            }
        }

        public void SetReadContext(string recordId, Transaction parentTransaction)
        {
            if (_isSteppable)
            {
                (_iocCtrl as AcumaticaIOController).SetReadContext(recordId, parentTransaction);
            }
        }

        public object State
        {
            get
            {
                // Non-steppable readers report null, and their setter ignores the value, so paging
                // state is kept only for steppable requests.
                if (_isSteppable)
                {
                    return (_iocCtrl as AcumaticaIOController).State;
                }
                return null;
            }

            set
            {
                if (_isSteppable)
                {
                    (_iocCtrl as AcumaticaIOController).State = value;
                }
            }
        }
    }
}

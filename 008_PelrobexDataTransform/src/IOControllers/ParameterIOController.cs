/*
 * Reader and controller that exposes job parameters as a single record. Read returns true only on
 * its first call. GetValues copies, for each requested field id, the value of the first parameter
 * with a matching FieldId into the same slot, and leaves slots without a match untouched. As a
 * controller it reports end of data after any fetch or MoveNextSource, until ResetController
 * clears the flag. Writing, monitoring and positional access throw NotSupportedException.
 */
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

using Pelrobex.Connectors;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform.IOControllers
{
    [ReaderType(eInputReaderType.eParameterReader)]
    [IOControllerType(IOControllerType.eParameterController)]
    class ParameterIOController: IOControllerAdapter, IBaseReader
    {
        private readonly Parameters.IParameterService _parameterService;
        /// <summary>
        /// Nothing ever clears _hasFetchedReader, so the reader yields one record for the whole
        /// life of the object; ResetController resets only the controller flag.
        /// </summary>
        private bool _hasFetchedReader;
        private bool _hasFetchedController;

		public ParameterIOController(TransformDefinition tfmDef, PropertyHelper options, Parameters.IParameterService parameterService,ITransformAuditController auditController)
            : base (tfmDef, options, auditController)
        {
            _parameterService = parameterService;
        }

        public override List<string> ControllerFields { get { return new List<string>(); } }
        public override bool EOF { get { return _hasFetchedController; } }
        public override bool SupportsMonitor { get { return false; } }

        public override bool Monitor
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void BeginTransaction()  { }
        public override void Commit()  { }
        /// <summary>
        /// Fetches return no data; they only mark the controller as finished so that EOF becomes
        /// true.
        /// </summary>
        public override byte[] FetchNextBinaryData() { _hasFetchedController = true; return null; }
        public override string FetchNextTextData() { _hasFetchedController = true; return string.Empty; }

        public override string GetField(string field) { return string.Empty; }

        public override bool IsValidController() { return true; }

        public override void ResetController(Transaction transaction) { _hasFetchedController = false; }
        public override void SetOption(string option, object value) { }
        public override string WriteDataSet(string text, Transaction transaction) { throw new NotSupportedException(); }
        public override byte[] WriteDataSet(byte[] data, Transaction transaction) { throw new NotSupportedException(); }
        public override R WriteDataSet<R,W>(W stream, Transaction transaction) { throw new NotSupportedException(); }

        public object FieldByPosition(int position)
        {
            throw new NotSupportedException();
        }

        public void GetValues(TransformRecordDefinition recDef, string[] fieldIds, object[] values)
        {
            // Parameters are fetched once per call, and with duplicate FieldIds the first one
            // wins. For fieldIds {"a","x"} where only a exists, values[0] gets a's value and
            // values[1] keeps whatever the caller put there.
            var parameters = _parameterService.GetParameters();
            for (int i = 0; i < fieldIds.Length; i++)
            {
                var param = parameters.FirstOrDefault(t => t.FieldId == fieldIds[i]);

                if (param != null)
                {
                    values[i] = param.Value;
                }
            }
        }

        public bool MoveChild(string recordId)
        {
            return false;
        }

        public bool MoveParent()
        {
            return false;
        }

        public bool Read()
        {
            // Returns true once, then false on every later call: the first call sees false, sets
            // the flag, and returns the negation of what it saw.
            var tmpHasFetched = _hasFetchedReader;
            _hasFetchedReader = true;
            return !tmpHasFetched;
        }

        public void MoveNextSource()
        {
            _hasFetchedController = true;
        }
    }
}

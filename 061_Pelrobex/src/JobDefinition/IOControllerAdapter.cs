/*
 * Abstract base for controllers that read or write a transform's data. The constructor accepts
 * only read or write transforms and keeps the property helper and audit controller for subclasses.
 * Subclasses supply the fetch, write, field access, option, monitoring and transaction members.
 * The read-position members default to reporting no support, and WriteDataSetReturnByte turns the
 * text write into bytes.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelrobex.JobDefinition
{

    public abstract class IOControllerAdapter
    {

        protected PropertyHelper _controller;
        protected TransformDefinition _tfmDef;

        public List<TransformTaskFieldReplacement> Parameters { get; set; } = new List<TransformTaskFieldReplacement>();

        public IOControllerAdapter(TransformDefinition tfmDef, PropertyHelper controller, ITransformAuditController auditController)
        {

            this._tfmDef = tfmDef;

            // Any transform type other than read or write throws here, after _tfmDef has been
            // assigned but before the controller and audit controller are set.
            switch (tfmDef.TransformType)
            {
                case Resources.TransformTypes.eRead:
                case Resources.TransformTypes.eWrite:
                    break;
                default:
                    throw new ArgumentException(JobDefinitionRsrc.IO_CONTROLLER_ADAPTER_TFM_TYPE_ARG_EXCEPT, "type");
            }

            this._controller = controller;
            this.TransformAuditController = auditController;

        }

        public virtual string CharacterEncoding { get; set; }

        /// <summary>
        /// Defaults to false; subclasses may override it to hand end-of-data detection to the
        /// reader.
        /// </summary>
        public virtual bool DeferEOFToReader { get { return false; } }

        public bool WriteCanReturnResult { get; protected set; }


        public abstract List<string> ControllerFields { get; }
        public abstract bool EOF { get; }

        public abstract bool IsValidController();
        public abstract void ResetController(Transaction transaction);
        public abstract byte[] FetchNextBinaryData();
        public abstract string FetchNextTextData();

        public abstract void SetOption(string option, object value);

        public abstract bool SupportsMonitor { get; }
        public abstract bool Monitor { get; set; }

        /// <summary>
        /// Whether the controller keeps a read position from one run to the next; those that keep none read
        /// their whole source each run.
        /// </summary>
        public virtual bool SupportsReadPosition => false;
        public virtual Model.WriterSetup.ReadPositionDto ReadPosition => null;
        public virtual void DiscardReadPosition() { }
        public virtual void ResetReadPositionToStart() { }

        public ITransformAuditController TransformAuditController { get; protected set; }

        public abstract string WriteDataSet(string text, Transaction transaction);

        public abstract byte[] WriteDataSet(byte[] data, Transaction transaction);

        /// <summary>
        /// Writes text and returns the reply as bytes; controllers whose reply is binary override it.
        /// </summary>
        public virtual byte[] WriteDataSetReturnByte(string text, Transaction transaction)
        {
            var result = WriteDataSet(text, transaction);
            // A null reply stays null; any other reply is UTF-8 encoded regardless of
            // CharacterEncoding, so "ok" becomes the two bytes 0x6F 0x6B.
            return result == null ? null : System.Text.Encoding.UTF8.GetBytes(result);
        }

        /// <summary>
        /// The stream overload lets subclasses choose both the input stream type W and the returned
        /// stream type R.
        /// </summary>
        public abstract R WriteDataSet<R, W>(W stream, Transaction transaction) 
                                            where W : Stream
                                            where R : Stream;

        public abstract string GetField(string field);
        
        #region Transactions

        public abstract void BeginTransaction();
        public abstract void Commit();

        #endregion

    }
}

/*
 * Runs a VBScript task: the lines of the "function" option are joined into one script, added to an
 * evaluator built with the configured timeout, and then invoked by name. The constructor exposes
 * the transaction data to the script by wrapping the factory's XML in a TransactionIterator,
 * handing it to the injected interop object and adding that object under ITERATOR_OBJ_NAME.
 * Failures while loading or running the script are rethrown as TransformTaskScriptException
 * carrying only the inner message.
 */
using Pelrobex.Data.Transform.Interop;
using Pelrobex.JobDefinition;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils.Services;
using System;
using System.Text;
using System.Xml;

namespace Pelrobex.Data.Transform
{

    [TransformType(TransformType = Pelrobex.Resources.TransformTypes.eTaskScript)]
    class TransformTaskScript : ITransformController
    {
        #region Definitions

        /// <summary>
        /// The name under which the script reaches the transaction iterator.
        /// </summary>
        private const string ITERATOR_OBJ_NAME = "TranSelect";
        /// <summary>
        /// Appended to the transform id to name the procedure, e.g. id "T1" gives
        /// "T1_VBScriptTask".
        /// </summary>
        private const string SCRIPT_PROC_NAME_SFX = "_VBScriptTask";
        
        #endregion
        #region Instance variables

        private TransformDefinition _tfmDef;
        private TransactionFactory _tranFactory;
        private VBScriptEvaluator _vbScriptEvaluator;
        private ITransformAuditController _auditController;
        private ConfigurationServices _configurationServices;
        private TransactionIteratorInterop _dataSet;

        #endregion

        #region Constructor

        public TransformTaskScript(TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode, IVbScriptEvaluatorFactory vbScriptFactory, ConfigurationServices configurationServices, TransactionIteratorInterop dataSet)
        {
            this._tfmDef = transactionFactory.TransformDefinition;
            this._tranFactory = transactionFactory;
            this._auditController = auditController;
            this._configurationServices = configurationServices;
            this._dataSet = dataSet;

            // Only the script timeout is changed from the defaults, taken from the "timeout"
            // option.
            VBScriptOptions options = VBScriptOptions.DefaultOptions;
            options.ScriptTimeoutSeconds = this._tfmDef.Options.GetProperty<int>("timeout");
            this._vbScriptEvaluator = vbScriptFactory.Get(options);
            // Runs at construction, so the iterator object is registered before any script code is
            // added.
            ExposeDataSet();
        }
        #endregion

        public System.Threading.Tasks.Task ProcessAsync(System.Threading.CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string procName = this._tfmDef.TransformId + SCRIPT_PROC_NAME_SFX;
            // AddCode returns the procedure name to use, and that returned name, not the generated
            // one, is what gets invoked.
            procName = this.LoadScript(procName);
            this.ExecuteScript(procName);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void ExecuteScript(string functionName)
        {
            try
            {
                // The procedure name is evaluated as an inline statement, which calls the
                // procedure loaded by LoadScript.
                this._vbScriptEvaluator.EvaluateInlineStatement(functionName);
            }
            catch (Exception ex)
            {
                // The original exception is not kept as the inner exception; only its message is
                // carried over.
                throw new TransformTaskScriptException (String.Format (TransformRsrc.TASK_SCRIPT_RUNTIME_EXCEPTION, Environment.NewLine, ex.Message));
            }
        }

        private string LoadScript(string functionName)
        {
            try
            {
                StringBuilder vbCode = new StringBuilder();
                // Each list entry becomes one line of the script, in list order.
                foreach (string line in this._tfmDef.Options.GetPropertyList("function"))
                {
                    vbCode.AppendLine(line);
                }
                return _vbScriptEvaluator.AddCode(vbCode.ToString(), true, functionName);
            }
            catch (Exception ex)
            {
                throw new TransformTaskScriptException(String.Format(TransformRsrc.TASK_SCRIPT_ADD_CODE_EXCEPTION, Environment.NewLine, ex.Message));
            }
        }

        private void ExposeDataSet()
        {
            // The iterator wraps the transaction factory's current XML data together with the
            // definition and configuration services.
            XmlDocument srcDoc = this._tranFactory.Data;
            TransactionIterator dataSet = new TransactionIterator (srcDoc, this._tfmDef, this._configurationServices);
            this._dataSet.SetTransactionIterator(dataSet);
            this._vbScriptEvaluator.AddObject(this._dataSet, ITERATOR_OBJ_NAME, false);
        }
    }

    [Serializable]
    public class TransformTaskScriptException : Exception
    {
        #region Constructors
        public TransformTaskScriptException(string message) : base(message)
        { }

        public TransformTaskScriptException(string message, Exception inner) : base(message, inner)
        { }


        protected TransformTaskScriptException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }

        #endregion

    }

}

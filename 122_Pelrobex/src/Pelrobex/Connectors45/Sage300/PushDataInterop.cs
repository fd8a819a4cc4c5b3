/*
 * Runs a data transform by late-binding to a COM component registered under a ProgID. The
 * constructor creates the instance and invokes its Initialise method with system credentials and
 * transform settings. Process then invokes its Process method with wrappers around the transaction
 * iterator and audit controller. Both calls go through ProcessSage300Action, which rethrows
 * failures via ExceptionParser. Dispose releases the COM object once.
 */
using Pelrobex.Connectors;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Interop;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Utils;
using Pelrobex.Logging;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Pelrobex.Connectors45.Sage300
{
    public class PushDataInterop : ITransformProcess, IDisposable
    {
        #region Constants
        private const string SAGE_TYPE_NAME = "Sage300Engine.TransformSage300";
        #endregion

        #region Static Methods and Fields
        /// <summary>
        /// Resolved once when the type is first used; GetTypeFromProgID returns null if the ProgID
        /// is not registered, and the constructor's CreateInstance call then fails.
        /// </summary>
        private static Type Sage300TransformType = Type.GetTypeFromProgID(SAGE_TYPE_NAME);
        #endregion

        #region Fields
        private readonly string _transformId;
        private object _transformSage300;
        private bool _disposed;
        #endregion

        #region Constructors
        /// <summary>
        /// The COM instance has to exist before Initialise is invoked, and the system and property
        /// objects are passed in one array in that order.
        /// </summary>
        public PushDataInterop(TransformDefinition transformDef, SystemConnectorDTO system, bool testMode, eTransformErrorAction errAction, eERPUpdateOperation updateOperation)
        {
            this._transformId = transformDef.TransformId;
            // Credentials are passed as a SystemInterop, and Trace follows the ACCPACTRACE
            // setting.
            var systemDto = new SystemInterop
            {
                UserName = system.UserId,
                Password = system.Password,
                CompanyId = system.Company,
                SystemId = system.SystemId,
                Trace = IsTraceEnabled()
            };
            // Enum options are passed as ints across the COM boundary.
            var prop = new PropertyBag
            {
                ErrorAction = (int)errAction,
                TransformId = transformDef.TransformId,
                ImportType = (int)Sage300ImportType(transformDef),
                UpdateOperation = (int)updateOperation
            };

            _transformSage300 = Activator.CreateInstance(Sage300TransformType);
            var initArgs = new object[] { systemDto, prop };
            ProcessSage300Action("Initialise", initArgs);
        }
        #endregion


        #region ITransformProcess Members

        public void Process(TransactionIterator iterator, ITransformAuditController auditController)
        {
            var iteratorInterop = new TransactionIteratorInterop(iterator);
            var auditInterop = new AuditControllerInterop(_transformId, auditController);
            var processArgs = new object[] { iteratorInterop, auditInterop };
            ProcessSage300Action("Process", processArgs);
        }

        #endregion

        #region Sage 300 Process Wrapper

        private void ProcessSage300Action(string method, object[] args)
        {
            try
            {
                // This is a late-bound call by name, so the method has to exist on the COM type
                // and accept these arguments.
                Sage300TransformType.InvokeMember(method, BindingFlags.InvokeMethod, null, _transformSage300, args);
            }
            catch (TargetInvocationException t)
            {
                // InvokeMember wraps errors raised by the target in TargetInvocationException, so
                // the inner exception carries the component's own error.
                throw ExceptionParser.GenerateException(t?.InnerException ?? t);
            }
            catch (Exception e)
            {
                throw ExceptionParser.GenerateException(e?.InnerException ?? e);
            }
        }

        #endregion

        #region

        private Sage300ImportType Sage300ImportType(TransformDefinition transformDef)
        {
            return transformDef.Options.GetProperty<Sage300ImportType>(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
        }
        #endregion

        #region Private Methods

        private bool IsTraceEnabled()
        {
            try
            {
                // A missing setting, or one that does not convert to bool, leaves tracing off.
                return ConfigurationUtil.HasConfigSetting("ACCPACTRACE") ?
                    ConfigurationUtil.ConfigurationSetting("ACCPACTRACE").ConvertTo<bool>() : false;
            }
            catch
            {
                return false;
            }

        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Prevents a second release; it runs for both Dispose and the finalizer because the
            // disposing flag is not checked.
            if (_disposed || _transformSage300 == null) return;
            _disposed = true;
            // FinalReleaseComObject drops the runtime callable wrapper's reference count to zero,
            // releasing the component however many references were taken.
            Marshal.FinalReleaseComObject(_transformSage300);
            _transformSage300 = null;
        }

        ~PushDataInterop()
        {
            Dispose(false);
        }

        #endregion
    }


}

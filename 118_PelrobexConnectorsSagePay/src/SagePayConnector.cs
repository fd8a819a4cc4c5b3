/*
 * Acts as the transform process for SagePay. Initialise reads the transaction type option from the
 * transform definition and creates the matching request class. It builds a SagePayWrapper from the
 * system's encrypted connection string and credentials, then initialises the request class with
 * the iterator, error action and wrapper. Process hands control to that object's
 * CreateTransactions, so Initialise must succeed first. The chosen request object holds the
 * wrapper, and disposing the connector disposes that object.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Connectors.SagePay
{
    public class SagePayConnector : ITransformProcess, IDisposable
    {
        private ISagePayTransaction _import;
        private bool _testMode;

        #region ITransformProcess Members

        void ITransformProcess.Initialise(TransformDefinition transformDef,
                                          TransactionIterator iterator,
                                          bool testMode,
                                          eTransformErrorAction errAction,
                                          eERPUpdateOperation updateOperation,
                                          SystemConnectorDTO system,
                                          ITransformAuditController auditController)
        {
            // The type is checked before the wrapper is built, so an unsupported type fails
            // without the connection string ever being decrypted.
            SagePayImportType importType = GetImportType(transformDef);
            ISagePayTransaction import = CreateImportObject(importType);
            // Null means a defined enum value with no request class, such as Deferred or
            // RepeatDeferred; the message then shows its integer value.
            if (import == null)
            {
                throw new FormatException(string.Format(SagePayRsrc.INVALID_IMPORT_ID,
                                                        (int) importType, transformDef.TransformId));
            }
            // _import is assigned only after the wrapper is built, so a configuration error leaves
            // the connector with nothing to dispose.
            SagePayWrapper wrapper = CreateWrapper(importType, system, transformDef.TransformId, auditController);
            _import = import;
            _import.Initialise(transformDef.TransformId, iterator, updateOperation, errAction, wrapper);
        }

        void ITransformProcess.Process()
        {
            _import.CreateTransactions();
        }

        #endregion

        /// <summary>
        /// Each call returns a new, uninitialised object, and Initialise must be called on it
        /// before CreateTransactions.
        /// </summary>
        private ISagePayTransaction CreateImportObject(SagePayImportType importType)
        {
            switch (importType)
            {
                case SagePayImportType.Purchase:
                    return new Purchase();
                case SagePayImportType.Token:
                    return new Token();
                case SagePayImportType.Release:
                    return new Release();
                case SagePayImportType.Authorise:
                    return new Authorisation();
                case SagePayImportType.Abort:
                    return new Abort();
                case SagePayImportType.Refund:
                    return new Refund();
                case SagePayImportType.Repeat:
                    return new Repeat();
                case SagePayImportType.TransactionDetail:
                    return new TransactionDetail();
                default:
                    return null;
            }
        }

        private static SagePayImportType GetImportType(TransformDefinition transformDef)
        {
            // The option must pass two checks: it must parse as an integer, and that integer must
            // be a defined SagePayImportType value. "abc" fails the first and an integer outside
            // the enum fails the second; each gives a FormatException showing the raw text.
            string importIdStr = transformDef.Options.GetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT);
            int importId = 0;
            if (!int.TryParse(importIdStr, out importId)
                || !Enum.IsDefined(typeof (SagePayImportType), importId))
            {
                throw new FormatException(string.Format(SagePayRsrc.INVALID_IMPORT_ID,
                                                        importIdStr, transformDef.TransformId));
            }
            return (SagePayImportType) importId;
        }

        private SagePayWrapper CreateWrapper(SagePayImportType importType, SystemConnectorDTO system, string transformId, ITransformAuditController auditController)
        {
            // The decrypted text is split into name/value tokens. Only "server" is required, and a
            // missing or unconvertible server value ends Initialise with the exception from
            // GetConfigSetting.
            string tests = Encryption.DecryptString(system.ConnectionString, String.Empty);
            Dictionary<string, string> tokens = ConnectionStringParser.ParseStringIntoTokens(tests);
            SagePayServer server = GetConfigSetting<SagePayServer>(tokens, "server");
            bool trace = false; // trace is optional
            try
            {
                // Any failure here, whether the value is missing or malformed, leaves trace false.
                // The reporting user and password below fall back to empty strings the same way,
                // and XmlMessage's constructor rejects empty values if they reach it.
                trace = GetConfigSetting<bool>(tokens, "trace");
            }
            catch (Exception)
            {
            } //don't care optional 

            string reportingUser = String.Empty;
            try
            {
                reportingUser = GetConfigSetting<string>(tokens, "ReportingUser");
            }
            catch (Exception)
            {
            } //don't care optional 
            string reportingPassword = String.Empty;
            try
            {
                reportingPassword = GetConfigSetting<string>(tokens, "ReportingPass");
            }
            catch (Exception)
            {
            } //don't care optional 

            SagePayWrapper wrapper = new SagePayWrapper(system.UserId,
                                                               system.Password,
                                                               system.SystemId,
                                                               importType,
                                                               server,
                                                               trace,
                                                               transformId,
                                                               auditController,
                                                               reportingUser,
                                                               reportingPassword);
            return wrapper;
        }

        private T GetConfigSetting<T>(Dictionary<string, string> tokens, string setting)
        {
            // A missing name gives a FormatException. A present value that Converter cannot turn
            // into T gives an InvalidCastException naming the setting, its raw value and T's type
            // name, dropping the original exception.
            if (!tokens.ContainsKey(setting))
            {
                throw new FormatException(string.Format(SagePayRsrc.CONNECT_STR_MISSING_SETTING, setting));
            }

            string rawVal = tokens[setting];
            try
            {
                return Converter.ConvertTo<T>(rawVal);
            }
            catch (Exception)
            {
                throw new InvalidCastException(string.Format(SagePayRsrc.CONNECT_STR_INVALID_FORMAT,
                                                             setting, rawVal, typeof (T).Name));
            }
        }

        #region Dispose Pattern

        ~SagePayConnector()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The request object is disposed only if it implements IDisposable. Abort, Refund,
            // Release and Token do, and each disposes its wrapper in turn.
            if (disposing && _import is IDisposable)
            {
                (_import as IDisposable).Dispose();
            }
        }

        #endregion
    }
}

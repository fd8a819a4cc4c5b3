/*
 * Static helpers behind ReadStrategyCustomReader: system lookup, taking a connector reader from
 * the pool and preparing it, returning it, building controller fields and values, and writing
 * error entries to the audit log. Lookup and creation failures come back as
 * ReadStrategyCustomReadException, which the caller catches separately. Controller fields are the
 * reader's own fields plus a company field whose value comes from the system id rather than from
 * the reader, so ControllerFields and GetControllerValues are meant to be used as a pair.
 */
using Pelrobex.Connectors;
using Pelrobex.Connectors.ConnectorStructureServices;
using Pelrobex.Connectors.Entities;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Editor;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Common;
using Pelrobex.Utils.DTO;
using Pelrobex.Utils.Reflection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelrobex.Data.Transform.Connectors;

namespace Pelrobex.Data.Transform
{
    internal class ReadStrategyCustomReaderHelper
    {
        public static SystemConnectorDTO GetSystem(string systemId, SystemConnectorFactory systemConnectorFactory)
        {
            try
            {
                return systemConnectorFactory.GetSystemConnector(systemId);
            }
            catch (Exception)
            {
                // Any lookup failure becomes a ReadStrategyCustomReadException naming the system;
                // the original exception is not attached as inner.
                throw new ReadStrategyCustomReadException(string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_INVALID_SYSTEM, systemId));
            }
        }

        public static IConnectorReader CreateCustomReader(IConnectorPoolManager<IConnectorReader> connnectorPoolMgr, SystemConnectorDTO systemConnectorDTO, TransformDefinition tfmDef,
                                                        ITransformAuditController auditController, bool testMode, Transaction incomingTransaction = null)
        {
            try
            {
                var connectorReader = connnectorPoolMgr.LoadConnector(tfmDef, systemConnectorDTO, testMode);
                connectorReader.Initialise(auditController);
                if (incomingTransaction != null)
                {
                    ResetEmbeddedIOController(incomingTransaction, connectorReader);
                }
                return connectorReader;
            }
            catch (Exception e)
            {
                // Any failure in loading, initialising or resetting is wrapped with the system id
                // and the original message and kept as inner, so LogException prints both
                // messages.
                throw new ReadStrategyCustomReadException(String.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_CTOR_EXCEPTION, systemConnectorDTO.SystemId, e.Message), e);
            }
        }

        public static void ReturnReader(IConnectorPoolManager<IConnectorReader> connnectorPoolMgr, IConnectorReader reader,
                                                    SystemConnectorDTO systemConnectorDTO, TransformDefinition tfmDef)
        {
            // Returns quietly when creation failed and no reader exists, or when the DTO or
            // definition is missing, so it can be called from finally unconditionally.
            if (reader == null || systemConnectorDTO == null || tfmDef == null)
            {
                return;
            }
            connnectorPoolMgr.ReturnConnector(tfmDef, systemConnectorDTO, reader);
        }

        public static List<string> ControllerFields(IConnectorReader reader)
        {
            if (reader == null)
            {
                return new List<string>();
            }
            List<string> embeddedControllerFields = reader.ConnectorFields;
            // Appended to the list the reader returns, e.g. fields [A, B] become [A, B, company];
            // GetControllerValues later overwrites the company slot.
            embeddedControllerFields.Add(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);
            return embeddedControllerFields;
        }

        public static object[] GetControllerValues(IConnectorReader reader, string systemId, List<string> controllerFields)
        {
            var controllerFieldsArray = controllerFields.ToArray();
            var embeddedControllerFieldValues = new object[controllerFieldsArray.Length];
            reader.ConnectorFieldValues(controllerFieldsArray, embeddedControllerFieldValues);
            // IndexOf finds the first occurrence, and a list without the company field gives -1,
            // leaving every value as the reader set it; e.g. [A, B, company] for system S1 gives
            // [a, b, S1].
            int idx = controllerFields.IndexOf(GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD);
            if (idx >= 0)
            {
                embeddedControllerFieldValues[idx] = systemId;
            }
            return embeddedControllerFieldValues;
        }

        public static void LogException(string transformId, Exception exception, ITransformAuditController auditController)
        {
            var errorReason = string.Empty;
            // With an inner exception, the outer and inner messages are passed with a newline to
            // the resource format; otherwise only the outer message is logged.
            if (exception.InnerException != null)
            {
                errorReason = string.Format(TransformRsrc.READ_STRATEGY_CUSTOM_RDR_ERROR_FMT,
                    exception.Message, Environment.NewLine, exception.InnerException.Message);
            }
            else
            {
                errorReason = exception.Message;
            }
            // The result code is the exception's type name, e.g. ReadStrategyCustomReadException
            // for lookup and creation failures.
            var entry = new Log.Model.ErrorEntry
            {
                LogType = Resources.LogEntryType.Error,
                ErrorReason = errorReason,
                ResultCode = exception.GetType().Name
            };

            auditController.WriteAuditLog(transformId, entry);
        }
        /// <summary>
        /// If the embedded incomingTransaction parameter is not null, then make sure to set the IOContoller on the 
        /// reader when we are instantiating it.
        /// </summary>
        private static void ResetEmbeddedIOController(Transaction incomingTransaction, IConnectorReader connectorReader)
        {
            // Takes the first instance field, public or non-public, whose declared type can hold
            // an IOControllerAdapter; GetFields does not return private fields declared on base
            // classes.
            var fieldInfoField = connectorReader.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).FirstOrDefault(fldInfo => fldInfo.FieldType.
                IsAssignableFrom(typeof(IOControllerAdapter)));
            if (fieldInfoField != null)
            {
                var ioController = (IOControllerAdapter)fieldInfoField.GetValue(connectorReader);
                // A field that is present but null is left alone.
                ioController?.ResetController(incomingTransaction);
            }
        }

        private void CheckSetLicense(Connector connector, ObjectLoaderProvider objectLoaderProvider)
        {
            // Falls back to the connector name when the connector has no license group.
            string licenseGroup = string.IsNullOrEmpty(connector.LicenseGroup) ? connector.ConnectorName : connector.LicenseGroup;
            try
            {
                object licenseProvider = objectLoaderProvider.LoadObject("RealUtll", "Pelrobex.Utils.Lic.LicenseProvider", new object[] { });
                bool isLicenseActivated = (bool)licenseProvider.GetType().GetProperty("IsActivated").GetValue(licenseProvider, null);
                // When licensing is not activated, every connector counts as licensed; otherwise
                // the provider's FeatureEnabled decides for the group.
                if (!isLicenseActivated)
                {
                    connector.IsLicensed = true;
                }
                else
                {
                    MethodInfo featureEnabled = licenseProvider.GetType().GetMethod("FeatureEnabled", new Type[] { typeof(string) });
                    connector.IsLicensed = (bool)featureEnabled.Invoke(licenseProvider, new object[] { licenseGroup });
                }
            }
            catch (Exception)
            {
                // Any failure in loading or querying the provider leaves the connector marked
                // licensed.
                connector.IsLicensed = true;
            }
        }
    }
}

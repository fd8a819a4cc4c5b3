/*
 * Declares three hooks over SOAP crmrecord objects and their transactions, each receiving a parent
 * record alongside the record itself.
 */
using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
using Pelrobex.Data.Transform;
using System.Collections.Generic;

namespace Pelrobex.Connectors.SageCRM
{
    internal interface ISOAPImportExtender
    {
        /// <summary>
        /// isRecordInsert is passed by ref, so an implementation can change the flag the caller
        /// holds.
        /// </summary>
        void SetFieldsToRecord(ref bool isRecordInsert,
            crmrecord parentRecord, Transaction parentTransaction, crmrecord record, Transaction transaction);

        void OnInsertUpdate(bool isRecordInsert,
            crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction,
            string entityId, SessionHeader sessionHeader, WebServiceSoapPort webservice);

        /// <summary>
        /// Receives the collected child records of one parent with the session header and web
        /// service port, allowing further SOAP calls.
        /// </summary>
        void OnRecordGroupFinish(bool isRecordInsert,
            crmrecord parent, string entityId, List<crmrecord> childRecords,
            SessionHeader sessionHeader, WebServiceSoapPort webservice);
    }
}

/*
 * Hooks for a SOAP record import: fill a record from its transaction, act after each insert or
 * update, and act once a parent's group of child records finishes.
 */
namespace Pelrobex.Connectors.SageCRM
{
    using System.Collections.Generic;

    using Pelrobex.Connectors.SageCRM.SageCRMSOAPService72;
    using Pelrobex.Data.Transform;

    internal interface ISOAPImportExtender
    {
        /// <summary>
        /// The flag is passed by ref, so an implementation can switch a record between insert and
        /// update.
        /// </summary>
        void SetFieldsToRecord(ref bool isRecordInsert, crmrecord parentRecord, Transaction parentTransaction, crmrecord record, Transaction transaction);

        void OnInsertUpdate(bool isRecordInsert, crmrecord parent, Transaction parentTransaction, crmrecord record, Transaction transaction,
            string entityId, SessionHeader sessionHeader, WebServiceSoapPort webservice);

        void OnRecordGroupFinish(bool isRecordInsert, crmrecord parent, string entityId, List<crmrecord> childRecords, SessionHeader sessionHeader, WebServiceSoapPort webservice);
    }
}

/*
 * Writes transactions like the base XML writer, then sends a separate update request that attaches
 * the written contact to a customer. Both Commit overloads run the base commit first, so the
 * contact is written before the association is attempted. If the association request fails, the
 * contact stays written and an IntacctException reports the contact and the customer. Transactions
 * without a set CUSTOMERID are committed with no extra request.
 */
using System;
using System.Xml;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Utils.Services;
using Pelrobex.Connectors.Intacct;

namespace Pelrobex.Connectors.Intacct
{
    internal class ContactWriter : Pelrobex.Data.Transform.XmlWriter
    {
        private IIntacctProcessRequester _intacctProcessRequester;

        public ContactWriter(IIntacctProcessRequester intacctProcessRequester)
        {
            _intacctProcessRequester = intacctProcessRequester;
        }

        /// <summary>
        /// Commits the transaction and then associates the contact with its customer.
        /// </summary>
        public override void Commit(
            Transaction beingComitted,
            TransactionIterator.IteratorState state,
            ConfigurationServices configurationServices)
        {
            base.Commit(beingComitted, state, configurationServices);

            AssociateContactToCustomer(beingComitted);
        }

        /// <summary>
        /// Commits the transaction and then associates the contact with its customer.
        /// </summary>
        public override void Commit(Transaction beingComitted, ConfigurationServices configurationServices)
        {
            base.Commit(beingComitted, configurationServices);
            AssociateContactToCustomer(beingComitted);
        }

        private void AssociateContactToCustomer(Transaction transaction)
        {
            // Association needs a customer. If CUSTOMERID is unmapped or unset, the method returns
            // and the commit stands alone.
            if (!transaction.HasField("CUSTOMERID") || !transaction.IsFieldSet("CUSTOMERID"))
            {
                return;
            }

            string contactName = transaction.GetValue<string>("CONTACTNAME");
            string customerId = transaction.GetValue<string>("CUSTOMERID");

            // The category falls back to the contact name. For example, CONTACTNAME 'Sales Desk'
            // with no CUSTOMER_CONTACT_CAT gives CATEGORYNAME 'Sales Desk'.
            string contactType = contactName;
            if (transaction.HasField("CUSTOMER_CONTACT_CAT") && transaction.IsFieldSet("CUSTOMER_CONTACT_CAT"))
            {
                contactType = transaction.GetValue<string>("CUSTOMER_CONTACT_CAT");
            }

            XmlHelper xmlHelper = new XmlHelper();

            // Create contact
            XmlNode update = xmlHelper.GenerateNode("update");
            // The update element becomes the document root. Every later node hangs below it, and
            // only its outer XML is sent.
            XmlHelper.InsertNode(update, xmlHelper.XmlDocument);

            XmlNode customer = xmlHelper.GenerateNode("CUSTOMER");
            XmlHelper.InsertNode(customer, update);
            // Set Customer Id
            XmlNode customerIdNode = xmlHelper.GenerateNode("CUSTOMERID", customerId);
            XmlHelper.InsertNode(customerIdNode, customer);

            XmlNode customerContactsNode = xmlHelper.GenerateNode("CUSTOMERCONTACTS");
            XmlHelper.InsertNode(customerContactsNode, customer);
            XmlNode customerEntityContactsNode = xmlHelper.GenerateNode("CUSTOMERENTITYCONTACTS");
            XmlHelper.InsertNode(customerEntityContactsNode, customerContactsNode);
            XmlNode contactNode = xmlHelper.GenerateNode("CONTACT");
            XmlHelper.InsertNode(contactNode, customerEntityContactsNode);
            XmlNode nameNode = xmlHelper.GenerateNode("NAME", contactName);
            XmlHelper.InsertNode(nameNode, contactNode);
            // contact type
            XmlNode categoryNode = xmlHelper.GenerateNode("CATEGORYNAME", contactType);
            // CATEGORYNAME is placed beside CONTACT under CUSTOMERENTITYCONTACTS, not inside
            // CONTACT.
            XmlHelper.InsertNode(categoryNode, customerEntityContactsNode);

            // Serialise whole thing back to a string
            var xml = update.OuterXml;
            try
            {
                string requestBody = _intacctProcessRequester.GetRequestBody(xml);
                // The requester wraps the fragment into a full request and sends it. The outcome
                // matters to this method only through the exceptions the catch below converts.
                var result = _intacctProcessRequester.ProcessRequest(requestBody, "/response/operation/result/data/customer/RECORDNO");
            }
            catch (Exception e)
            {
                // Any failure, including one raised while building the request body, is rethrown
                // as IntacctException. Its message carries the contact name, the customer id and
                // the original message text.
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_ASSOCIATECONTACT_ERROR, contactName, customerId, Environment.NewLine, e.Message));
            }
        }
    }
}

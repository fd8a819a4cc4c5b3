/*
 * Writes exchange rates and their dated entries, reusing existing entry record numbers so that an
 * entry for an effective date already on file targets that record. A transaction whose definition
 * has no parent record resolves the rate's RECORDNO, either mapped or looked up by TYPENAME and
 * FROM_CURRENCY. It then reads the rate's existing entries once, caches them and makes them
 * current. A child transaction searches that current set by effective start date and, when a match
 * is found, stamps its RECORDNO into the EXCHANGERATEENTRY node. Parents must therefore be created
 * before their children.
 */
using System;
using System.Xml;
using System.Data;
using System.Reflection;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using Pelrobex.Resources;
using Pelrobex.JobDefinition;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.Webservices;

namespace Pelrobex.Connectors.Intacct
{
    internal class ExchangeRateWriter : Pelrobex.Data.Transform.XmlWriter
    {
        private IIntacctProcessRequester _intacctProcessRequester;

        private readonly HttpConnection _httpConnection;

        /// <summary>
        /// Pairs a rate's record number with the data node returned by reading its entries. That
        /// node holds one exchangerateentry element for each existing entry.
        /// </summary>
        private class ExchangeRateCacheEntry
        {
            public string RecordNo { get; set; }

            public XmlNode ExchangeRateNode { get; set; }
        }

        private readonly SystemConnectorDTO _systemConnectorDTO;

        /// <summary>
        /// Keyed by rate record number for the writer's lifetime, so several transactions for the
        /// same rate cause only one entry read.
        /// </summary>
        private Dictionary<string, ExchangeRateCacheEntry> _exchangeRateCache = new Dictionary<string, ExchangeRateCacheEntry>();

        private TransformDefinition _tfmDef;

        private eERPUpdateOperation _updateOp;
        private bool _isUpdateMode;

        public ExchangeRateWriter(Assembly resourceAssembly,
            SystemConnectorDTO systemConnectorDTO,
            TransformDefinition tfmDef,
            IIntacctProcessRequester intacctProcessRequester,
            HttpConnection httpConnection
            ) : base()
        {
            _updateOp = tfmDef.Options.GetProperty<eERPUpdateOperation>(GlobalResources.SYS_CONNECT_UPDATE_OP_OPT);
            // True only when every flag bit of eUpdateInsert is present in the configured update
            // operation.
            _isUpdateMode = (_updateOp & eERPUpdateOperation.eUpdateInsert) == eERPUpdateOperation.eUpdateInsert;
            _intacctProcessRequester = intacctProcessRequester;
            _httpConnection = httpConnection;
            _systemConnectorDTO = systemConnectorDTO;
            _tfmDef = tfmDef;
        }

        protected override XmlNode CreateTransaction(Transaction output)
        {
            XmlNode transaction = base.CreateTransaction(output);
            // Records whose definition has a parent record are entries. The top-level record
            // handled in the else branch must already have set _currentExchangeRateEntry.
            if (IsAtExchangeRate(output))
            {
                // the first tier writes a record to whichever operation type the setting is,
                // therefore we shuld just set the entry number record so its ready for any child entries to be
                // added/updated as necessary
                string exchangeRateEntryId;
                eExchangeFindResult compareResult = TryGetExchangeRateEntryNumber(_tfmDef, output, out exchangeRateEntryId);
                // The same-rate and different-rate results both carry an existing RECORDNO, so
                // either way the entry is addressed to that record. eNotFound leaves the node
                // without one.
                if (compareResult != eExchangeFindResult.eNotFound)
                {
                    XmlNode exchangeRateEntryNode = _xmlHelper.GetNode(transaction, "EXCHANGERATEENTRY");
                    SetRecordNo(exchangeRateEntryNode, exchangeRateEntryId);
                }
            }
            else
            {
                // Replaces the current rate for every later child record until the next top-level
                // record arrives.
                _currentExchangeRateEntry = GetAddExchangeRates(output);

                if (_currentExchangeRateEntry != null)
                {
                    // The top-level record also gets the rate's RECORDNO, added as the first child
                    // of the transaction node when it is missing.
                    SetRecordNo(transaction, _currentExchangeRateEntry.RecordNo);
                }
            }

            return transaction;
        }

        /// <summary>
        /// Reuses an existing RECORDNO child and overwrites its value, or creates one as the first
        /// child. For example, a node holding RECORDNO 12 that is given 40 ends up with 40.
        /// </summary>
        private void SetRecordNo(XmlNode xmlNode, string recordNo)
        {
            XmlNode existingRecordNo = _xmlHelper.GetNode(xmlNode, "RECORDNO");
            if (existingRecordNo == null)
            {
                existingRecordNo = _xmlHelper.GenerateNode("RECORDNO",recordNo);
                XmlHelper.InsertAsFirst(existingRecordNo, xmlNode);
            }

            XmlHelper.SetValueToNode(existingRecordNo, recordNo, false);
        }

        protected override void WriteNodeValue(Transaction transaction, WriteFieldCache fldCacheItem, XmlNode fieldNode, object value)
        {
            // Normalises entry start dates to DATE_FORMAT in the invariant culture. This is the
            // same text TryGetExchangeRateEntryNumber searches for, so any input form that
            // ParseDate accepts is written consistently.
            if (transaction.TransactionId == "EXCHANGERATEENTRY" && fldCacheItem.FieldName == "EFFECTIVE_START_DATE")
            {
                value = IntacctTypeConverter.ParseDate(value).ToString(Constants.DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            }

            base.WriteNodeValue(transaction, fldCacheItem, fieldNode, value);
        }


        /// <summary>
        /// Set by top-level records in CreateTransaction and read by their child entries. It is
        /// null until the first top-level record.
        /// </summary>
        private ExchangeRateCacheEntry _currentExchangeRateEntry;

        /// <summary>
        /// Both EFFECTIVE_START_DATE and EXCHANGE_RATE must be mapped and set. Any failure,
        /// including a missing current rate or an unparsable rate, is wrapped in IntacctException
        /// with INTACCT_CHECKDATAEXIST_ERROR.
        /// </summary>
        private eExchangeFindResult TryGetExchangeRateEntryNumber(TransformDefinition tfmDef,
            Transaction transaction, out string exchangeRateEntryId)
        {
            try
            {
                if (!transaction.HasField("EFFECTIVE_START_DATE") || !transaction.IsFieldSet("EFFECTIVE_START_DATE"))
                {
                    throw new IntacctException("The Effective Start Date is (EFFECTIVE_START_DATE) field must be mapped.");
                }

                if (!transaction.HasField("EXCHANGE_RATE") || !transaction.IsFieldSet("EXCHANGE_RATE"))
                {
                    throw new IntacctException("The Exchange Rate is (EXCHANGE_RATE) field must be mapped.");
                }

                string effectiveStartDate = transaction.GetValue<string>("EFFECTIVE_START_DATE");
                DateTime effectiveStartDateTime = IntacctTypeConverter.ParseDate(effectiveStartDate);

                string exchangeRateStr = transaction.GetValue<string>("EXCHANGE_RATE");

                // Matches the entry whose start date text equals the formatted date, so the
                // comparison is on the exact DATE_FORMAT string.
                string xPath = string.Format("exchangerateentry[EFFECTIVE_START_DATE='{0}']",
                    effectiveStartDateTime.ToString(Constants.DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture));
                // Find the exchange rate entry with the matching effective start date
                XmlNode exchangeRateNode = XmlHelper.GetNode(xPath, _currentExchangeRateEntry.ExchangeRateNode);
                // If we can't find an exchange rate that matches the effective date then we don't have to do anything here
                if (exchangeRateNode == null)
                {
                    exchangeRateEntryId = String.Empty;
                    return eExchangeFindResult.eNotFound;
                }

                // Compare the rate held by the entry with the passed in exchange rate
                var rateNode = XmlHelper.GetNode("EXCHANGE_RATE", exchangeRateNode);
                var returnedRate = XmlHelper.GetNodeValue(rateNode);
                // Rates are compared as decimals, so '1.50' and '1.5' count as the same rate.
                decimal i = System.Convert.ToDecimal(returnedRate);

                decimal j = System.Convert.ToDecimal(exchangeRateStr);

                var recordNoNode = XmlHelper.GetNode("RECORDNO", exchangeRateNode);
                // The record number is returned for both found outcomes, whether or not the rate
                // differs.
                exchangeRateEntryId = XmlHelper.GetNodeValue(recordNoNode);

                if (i == j)
                    return eExchangeFindResult.eFoundWithSameRate;

                return eExchangeFindResult.eFoundWithDifferentRate;
            }
            catch (Exception e)
            {
                throw new IntacctException(string.Format(IntacctRsrc.INTACCT_CHECKDATAEXIST_ERROR, Environment.NewLine, e.Message));
            }


        }

        /// <summary>
        /// Returns the cached entry set when the rate was seen before; otherwise it reads every
        /// entry keyed to the rate and caches the result. The lookup by TYPENAME and FROM_CURRENCY
        /// is made with mustReturn set, so it throws when no rate matches.
        /// </summary>
        private ExchangeRateCacheEntry GetAddExchangeRates(Transaction transaction)
        {
            // Define the RECORDNO that will contain this exchange rate
            string exchangeRecno = String.Empty;

            // If the RECORDNO is mapped then it is used as the exchange rate key,
            // otherwise the key is looked up by the exchange rate name and currency
            if (transaction.HasField("RECORDNO") && transaction.IsFieldSet("RECORDNO"))
            {
                exchangeRecno = transaction.GetValue<string>("RECORDNO");
            }
            else
            {
                string exchangeRateName = transaction.GetValue<string>("TYPENAME");
                string fromCurrency = transaction.GetValue<string>("FROM_CURRENCY");

                // Try to get the exchange rate recno using the exchangerate name
                exchangeRecno = GetExchangeRateRecordNo(exchangeRateName, fromCurrency);
            }

            if(_exchangeRateCache.ContainsKey(exchangeRecno))
            {
                return _exchangeRateCache[exchangeRecno];
            }

            // The key is XML-escaped because it is embedded in request XML. The query asks for the
            // record number, start date and rate of entries whose EXCHANGERATEKEY equals the key,
            // with a page size of 1000.
            string requestBody = string.Format(@"<readByQuery>
                    <object>EXCHANGERATEENTRY</object>
                    <fields>RECORDNO, EFFECTIVE_START_DATE, EXCHANGE_RATE</fields>
                    <query>EXCHANGERATEKEY = '{0}'</query>
                    <pagesize>1000</pagesize>
                </readByQuery>", System.Security.SecurityElement.Escape(exchangeRecno));

            string exchangeRatesReadRequest = _intacctProcessRequester.GetRequestBody(requestBody);
            var exchangeRateNode = _intacctProcessRequester.ProcessRequest(exchangeRatesReadRequest, "/response/operation/result/data");

            ExchangeRateCacheEntry rateCacheEntry = new ExchangeRateCacheEntry
            {
                RecordNo = exchangeRecno,
                ExchangeRateNode = exchangeRateNode
            };

            _exchangeRateCache.Add(exchangeRecno, rateCacheEntry);

            // Return the result to the caller
            return rateCacheEntry;
        }

        /// <summary>
        /// Wraps a value in single quotes and doubles any embedded quotes; null becomes ''. For
        /// example, A'B becomes 'A''B'.
        /// </summary>
        private static string QuoteQueryValue(string value)
        {
            return "'" + (value ?? String.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// True for records whose definition has a parent record, which CreateTransaction treats as
        /// exchange rate entries.
        /// </summary>
        private static bool IsAtExchangeRate(Transaction output)
        {
            return (output.Definition.ParentRecord != null);
        }

        /// <summary>
        /// Builds a filter such as TYPENAME = 'Daily' AND FROM_CURRENCY = 'USD' and runs it through
        /// a fresh IntacctERPLookup. That lookup uses the default BaseUrlProvider, so it goes to
        /// Constants.BASE_URL.
        /// </summary>
        private string GetExchangeRateRecordNo(string exchangeRateName, string fromCurrency)
        {
            // Create a new filter to query for exchange rates
            string filter = "TYPENAME = " + QuoteQueryValue(exchangeRateName) + " AND FROM_CURRENCY = " + QuoteQueryValue(fromCurrency);

            IntacctERPLookup erpLookup = new IntacctERPLookup();
            erpLookup.Initialise(_systemConnectorDTO, new BaseUrlProvider(), _httpConnection, _tfmDef.TransformId);
            object results = erpLookup.IntacctLookup("EXCHANGERATE", "RECORDNO", filter, true);

            return results?.ToString();
        }
    }
}

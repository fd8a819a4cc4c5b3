/*
 * Turns payment and receivable identifiers into record numbers for applying a payment.
 * ResolvePayment must run first: it finds the payment by RECORDID, or by RECORDNO when the input
 * is all digits, and keeps the payment's customer. ResolveReceivable then matches against that
 * customer's open invoices and adjustments. These are fetched once per customer through paged XML
 * queries sent by the requester, then cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml;

namespace Pelrobex.Connectors.Intacct
{
    internal class ApplyPaymentKeyResolver
    {
        internal const string PAYMENT_OBJECT = "ARPYMT";
        /// <summary>
        /// Both objects are read into one lookup per customer, so a number present in both resolves
        /// to the first one read, ARINVOICE.
        /// </summary>
        internal static readonly String[] RECEIVABLE_OBJECTS = new[] { "ARINVOICE", "ARADJUSTMENT" };
        /// <summary>
        /// Page size for reading open receivables; payment lookups ask for a single row instead.
        /// </summary>
        internal const int PAGE_SIZE = 1000;

        private const string RECORD_ID_FLD = "RECORDID";
        private const string CUSTOMER_ID_FLD = "CUSTOMERID";
        private const string TOTAL_DUE_FLD = "TOTALDUE";
        private const string COUNT_ATTR = "count";
        private const string NUM_REMAINING_ATTR = "numremaining";

        private readonly IIntacctProcessRequester _requester;
        /// <summary>
        /// Cached for the resolver's lifetime with case-insensitive customer keys; entries are
        /// never refreshed.
        /// </summary>
        private readonly Dictionary<string, OpenReceivables> _openReceivablesByCustomer = new Dictionary<string, OpenReceivables>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// If the payment row has no CUSTOMERID this is empty, and ResolveReceivable then throws
        /// the key-required error.
        /// </summary>
        private string _currentCustomerId;

        public ApplyPaymentKeyResolver(IIntacctProcessRequester requester)
        {
            _requester = requester;
        }

        public string ResolvePayment(string paymentNumberOrRecordNo)
        {
            XmlNode row = QueryRows(PAYMENT_OBJECT, new[] { "RECORDNO", CUSTOMER_ID_FLD }, EqualTo(RECORD_ID_FLD, paymentNumberOrRecordNo), 1, true).FirstOrDefault();
            // Only digit strings fall back to RECORDNO, e.g. "1234" is tried again but "PY-7" is
            // not.
            if (row == null && IsRecordNo(paymentNumberOrRecordNo))
                row = QueryRows(PAYMENT_OBJECT, new[] { "RECORDNO", CUSTOMER_ID_FLD }, EqualTo("RECORDNO", paymentNumberOrRecordNo), 1, true).FirstOrDefault();
            Utils.ExceptionExtensions.Check<IntacctException>(row != null, IntacctRsrc.APPLY_PAYMENT_NOT_FOUND, paymentNumberOrRecordNo);

            _currentCustomerId = Value(row, CUSTOMER_ID_FLD);
            return Value(row, "RECORDNO");
        }

        public string ResolveReceivable(string numberOrRecordNo)
        {
            Utils.ExceptionExtensions.Check<IntacctException>(!String.IsNullOrEmpty(_currentCustomerId), IntacctRsrc.APPLY_PAYMENT_KEY_REQUIRED_FIRST);

            OpenReceivables openReceivables = GetOpenReceivables(_currentCustomerId);

            // A number match wins over a record-number match, so a receivable numbered "42" is
            // returned before one whose RECORDNO is 42.
            if (openReceivables.RecordNoByNumber.TryGetValue(numberOrRecordNo, out String recordNo))
                return recordNo;
            // Digit-only input is accepted as a record number only if it belongs to one of this
            // customer's open receivables.
            if (IsRecordNo(numberOrRecordNo) && openReceivables.RecordNos.Contains(numberOrRecordNo))
                return numberOrRecordNo;

            throw new IntacctException(String.Format(IntacctRsrc.APPLY_RECEIVABLE_NOT_FOUND, numberOrRecordNo, _currentCustomerId));
        }

        private OpenReceivables GetOpenReceivables(string customerId)
        {
            if (_openReceivablesByCustomer.TryGetValue(customerId, out OpenReceivables openReceivables))
                return openReceivables;

            openReceivables = new OpenReceivables();
            String[] fields = new[] { "RECORDNO", RECORD_ID_FLD };
            // TOTALDUE not equal to "0" keeps only receivables with something still due.
            String filter = And(EqualTo(CUSTOMER_ID_FLD, customerId), NotEqualTo(TOTAL_DUE_FLD, "0"));
            foreach (String objectName in RECEIVABLE_OBJECTS)
            {
                foreach (XmlNode row in QueryRows(objectName, fields, filter, PAGE_SIZE, false))
                    openReceivables.Add(Value(row, RECORD_ID_FLD), Value(row, "RECORDNO"));
            }

            // Cached only after both objects were read, so a failed query leaves nothing cached
            // for the customer.
            _openReceivablesByCustomer.Add(customerId, openReceivables);
            return openReceivables;
        }

        // Offset-read the result set page by page.
        private List<XmlNode> QueryRows(string objectName, string[] fields, string filter, int pageSize, bool firstPageOnly)
        {
            List<XmlNode> rows = new List<XmlNode>();
            string selectFields = String.Concat(fields.Select(field => "<field>" + field + "</field>"));
            for (int offset = 0; ; )
            {
                string paging = String.Format("<query><object>{0}</object><select>{1}</select><filter>{2}</filter><pagesize>{3}</pagesize><offset>{4}</offset></query>", objectName, selectFields, filter, pageSize, offset);
                // A missing data node ends paging, with whatever rows were already collected.
                XmlNode data = _requester.ProcessRequest(_requester.GetRequestBody(paging), "/response/operation/result/data");
                if (data == null)
                    break;

                // Only element children are rows; whitespace text nodes are skipped.
                List<XmlNode> children = data.ChildNodes.Cast<XmlNode>().Where(node => node.NodeType == XmlNodeType.Element).ToList();
                rows.AddRange(children);

                Utils.AttributeHelper attributes = new Utils.AttributeHelper(data);
                // Without a numremaining attribute, remaining is 0 and reading stops after one
                // page.
                int count = attributes.HasAttribute(COUNT_ATTR) ? Utils.Converter.ConvertTo<int>(attributes.AttributeByName(COUNT_ATTR)) : children.Count;
                int remaining = attributes.HasAttribute(NUM_REMAINING_ATTR) ? Utils.Converter.ConvertTo<int>(attributes.AttributeByName(NUM_REMAINING_ATTR)) : 0;
                // E.g. 2500 rows at 1000 per page: offsets 0, 1000 and 2000, stopping when
                // remaining reaches 0; count == 0 also stops the loop.
                if (firstPageOnly || remaining <= 0 || count == 0)
                    break;
                offset += count;
            }
            return rows;
        }

        /// <summary>
        /// Values are XML-escaped so characters such as &amp; or &lt; cannot break the query; field
        /// names are inserted unescaped.
        /// </summary>
        private static string EqualTo(string field, string value) => "<equalto><field>" + field + "</field><value>" + SecurityElement.Escape(value) + "</value></equalto>";
        private static string NotEqualTo(string field, string value) => "<notequalto><field>" + field + "</field><value>" + SecurityElement.Escape(value) + "</value></notequalto>";
        private static string And(string left, string right) => "<and>" + left + right + "</and>";
        private static string Value(XmlNode row, string field) => row[field]?.InnerText.Trim() ?? String.Empty;

        private static bool IsRecordNo(string value)
        {
            // NumberStyles.None accepts digits only, so "-5", " 12" or "1,000" are not record
            // numbers, and neither is anything beyond Int64.
            return Int64.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out _);
        }

        private class OpenReceivables
        {
            public Dictionary<string, string> RecordNoByNumber { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            public HashSet<string> RecordNos { get; } = new HashSet<string>();

            public void Add(string number, string recordNo)
            {
                // Rows without a record number are dropped entirely.
                if (String.IsNullOrEmpty(recordNo))
                    return;
                RecordNos.Add(recordNo);
                // The first row for a number keeps it; later duplicates, compared
                // case-insensitively, are ignored.
                if (!String.IsNullOrEmpty(number) && !RecordNoByNumber.ContainsKey(number))
                    RecordNoByNumber.Add(number, recordNo);
            }
        }
    }
}

/*
 * Holds the name/value fields of a SagePay message in one dictionary that subclasses read and
 * write. Typed properties map onto fixed keys, while the indexer reaches any other key.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay
{
    internal class SagePayMessage
    {
        private SagePayImportType _importType;
        protected Dictionary<string, string> _postValues = new Dictionary<string, string>();

        public SagePayMessage()
        {
            // Every message starts out holding VPSProtocol, which is why reading ProtocolVersion
            // never fails on a new instance.
            ProtocolVersion = "2.23";
        }

        public string ProtocolVersion
        {
            get { return _postValues["VPSProtocol"]; }
            protected set
            {
                // Any version other than 2.23, including one parsed from a reply, throws instead
                // of being stored.
                if (value != "2.23")
                {
                    throw new SagePayException(string.Empty, string.Empty, string.Format(SagePayRsrc.INCORRECT_PROTOCOL_VERSION, value));
                }
                _postValues["VPSProtocol"] = value;
            }
        }

        public SagePayImportType TransactionType
        {
            get { return _importType; }
            set
            {
                _importType = value;
                // The enum is stored for IsError checks, and its text form is written under TxType
                // so it goes out with the request.
                _postValues["TxType"] = SagePayWrapper.ConvertTxTypeEnumToString(value);
            }
        }

        public string MerchantID
        {
            get { return _postValues["Vendor"]; }
            internal set { _postValues["Vendor"] = value; }
        }

        public string MerchantReference
        {
            get { return _postValues["VendorTxCode"]; }
            set { _postValues["VendorTxCode"] = value; }
        }

        /// <summary>
        /// Reading a field that is absent throws KeyNotFoundException, while writing either adds
        /// the field or replaces its value.
        /// </summary>
        public string this[string field]
        {
            get { return _postValues[field]; }
            set
            {
                if (_postValues.ContainsKey(field))
                {
                    _postValues[field] = value;
                }
                else
                {
                    _postValues.Add(field, value);
                }
            }
        }

        public bool ContainsField(string fieldId)
        {
            return _postValues.ContainsKey(fieldId);
        }

        public bool UnsetField(string fieldId)
        {
            // Returns false when the field was not present.
            return _postValues.Remove(fieldId);
        }
    }
}

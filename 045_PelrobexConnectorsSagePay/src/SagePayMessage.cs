/*
 * Base for Sage Pay messages, keeping every field as a string in one dictionary keyed by wire
 * field name; the typed properties and the indexer are views over that dictionary. The constructor
 * seeds the protocol version, so a new message starts with exactly that one entry.
 */
using System.Collections.Generic;

using Pelrobex.Resources;

namespace Pelrobex.Connectors.SagePay {
    internal class SagePayMessage {
        private SagePayImportType _importType;
        protected Dictionary<string, string> _postValues = new Dictionary<string, string>();

        public SagePayMessage() {
            ProtocolVersion = SagePayConstants.SAGEPAY_PROTOCOL_VERSION;
        }

        public string ProtocolVersion {
            // Like the other string getters, this throws KeyNotFoundException if the field was
            // never set or was removed through UnsetField.
            get { return _postValues[SagePayConstants.FIELD_PROTOCOL_VERSION]; }
            protected set {
                if (value != SagePayConstants.SAGEPAY_PROTOCOL_VERSION) {
                    throw new SagePayException(string.Empty, 
                                               string.Empty, 
                                               string.Format(SagePayRsrc.INCORRECT_PROTOCOL_VERSION, value));
                }
                _postValues[SagePayConstants.FIELD_PROTOCOL_VERSION] = value;
            }
        }

        public SagePayImportType TransactionType {
            get { return _importType; }
            set {
                _importType = value;
                // Keeps the enum in a field and mirrors its string form into the dictionary, so
                // reading the property back does not need to parse the string.
                _postValues[SagePayConstants.FIELD_TRANSACTION_TYPE] = SagePayWrapper.ConvertTxTypeEnumToString(value);
            }
        }

        public string MerchantID {
            get { return _postValues[SagePayConstants.FIELD_REPLY_MERCHANT_ID]; }
            internal set { _postValues[SagePayConstants.FIELD_REPLY_MERCHANT_ID] = value; }
        }

        public string MerchantReference {
            get { return _postValues[SagePayConstants.FIELD_REPLY_MERCHANT_REFERENCE]; }
            set { _postValues[SagePayConstants.FIELD_REPLY_MERCHANT_REFERENCE] = value; }
        }

        public string this[string field] {
            get { return _postValues[field]; }
            // Adds a missing field or replaces an existing one, unlike Dictionary.Add, which would
            // throw on a duplicate.
            set {
                if (_postValues.ContainsKey(field)) {
                    _postValues[field] = value;
                }
                else {
                    _postValues.Add(field, value);
                }
            }
        }

        public bool ContainsField(string fieldId) {
            return _postValues.ContainsKey(fieldId);
        }

        /// <summary>
        /// Returns false when the field was absent.
        /// </summary>
        public bool UnsetField(string fieldId) {
            return _postValues.Remove(fieldId);
        }
    }
}

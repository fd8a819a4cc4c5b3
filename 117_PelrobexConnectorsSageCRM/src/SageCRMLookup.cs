using System;
using Pelrobex.Utils;
using Pelrobex.Utils.DTO;
using System.Text;

namespace Pelrobex.Connectors.SageCRM
{
    /// <summary>
    /// Provides a method for looking up a value from Sage CRM.
    /// These methods are primarily used by Transformation Steps,
    /// (Of which there are two variants: those that are executed
    /// on the server PC and those that are executed on the client PC.)
    /// </summary>
    public class SageCRMLookup : ISageCrmLookup
    {
        #region Class Fields

        private SDataIterator _iterator;
        private String[] _lookupFields;
        
        #endregion Class Fields

        #region ISageCrmLookup Members

        /// <summary>
        /// Performs a lookup on a specified Sage CRM entity.
        /// </summary>
        /// <remarks>
        /// The entityId indicates the service and/or entity to which the lookup applies.
        /// The query fields must specify the exact match within the service,
        /// and there must be a single matching record returned containing the
        /// return field. This method contains no wildcard matching.
        /// </remarks>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The lookup entity identifier.</param>
        /// <param name="lookupFields">The lookup fields.</param>
        /// <param name="lookupValues">The lookup values.</param>
        /// <param name="returnField">The return field.</param>
        /// <param name="mustReturnValue">if set to true, the method must return a value,
        /// otherwise an exception is thrown</param>
        /// <returns>the value of the return field on success or null if there was no
        /// match on the lookup.</returns>
        public string Lookup(string systemId, string entityId,
            string[] lookupFields, string[] lookupValues, string returnField, bool mustReturnValue)
        {
            return LookupInterop(systemId, entityId, ref lookupFields, ref lookupValues, returnField, mustReturnValue);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Exactly one record must match. Zero matches return null, or throw when mustReturnValue
        /// is set. Two or more matches always throw. The request runs when RecordCount is read.
        /// </summary>
        private string[] LookupInternal(string systemId, string entityId, string whereQuery, string[] returnFields, bool mustReturnValue)
        {
            // _lookupFields must be set by the caller before this runs. The public entry points
            // assign it first.
            SDataQueryGenerator query = new SDataQueryGenerator(true, entityId, whereQuery,
                returnFields, _lookupFields);

            // The iterator is created once per instance and reused with each new query. Its system
            // connector is fixed at first use, so a later call with a different systemId still
            // uses the first system.
            if (_iterator == null)
            {
                _iterator = new SDataIterator(query, SystemConnectorLookup.Get(systemId));
            }
            else
            {
                _iterator.Query = query;
            }

            switch (_iterator.RecordCount)
            {
                case 0:
                    if (mustReturnValue)
                        throw new SageCRMImportException(string.Format(SageCRMRsrc.LOOKUP_INVALID_RECORD_CNT, _iterator.RecordCount), _iterator.Source);
                    else
                        return null;

                case 1:
                    // Advances to the single record before reading its values. The returned array
                    // follows the order of returnFields.
                    _iterator.MoveNext();
                    return _iterator.GetValues(returnFields);

                default:
                    throw new SageCRMImportException(string.Format(SageCRMRsrc.LOOKUP_INVALID_RECORD_CNT, _iterator.RecordCount), _iterator.Source);
            }
        }

        #region Local Methods

        /// <summary>
        /// Called by <see cref="Lookup"/>
        /// This creates a lookup where filter by appending together individual field name
        /// and normalised value pairs joined by '='.
        /// Couples are separated by logical AND operators, e.g a lookup for
        ///  a user with username "fred.bloggs" would produce a filter on UserName,
        /// whereas a lookup by email address and phone number would produce:
        ///	EmailAddress='someone@mail.example' and AccountManagerPhone='0100000000'
        /// The query ordering mirrors that of the parameter arrays.
        /// </summary>
        /// <param name="lookupFields">an array of user chosen identifyfing fields in the lookup service.</param>
        /// <param name="lookupValues">an array of the user specified values corresponding to the lookup fields</param>
        /// <returns>a correctly formed where clause</returns>
        private string CreateLookupWhereClause(string[] lookupFields, string[] lookupValues)
        {
            // The two arrays are paired by index, so they must have equal length. Empty arrays
            // give an empty where clause.
            int len = lookupFields.Length;
            if (len != lookupValues.Length)
                throw new ArgumentException(SageCRMRsrc.LOOKUP_FLD_ARG_LENGTH_MISMATCH);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < len; i++)
            {
                if (sb.Length > 0)
                    sb.Append(" and ");
                // Field names are inserted as given. Only the values go through normalisation.
                sb.Append(lookupFields[i] + '=' + SDataQueryGenerator.NormaliseStringValue(lookupValues[i]));
            }

            return sb.ToString();
        }

        #endregion Local Methods

        #endregion Private Methods

        #region ISageCrmLookup Members

        /// <summary>
        /// Interop-safe variant of the <see cref="Lookup(string, string, string[], string[], string, bool)"/>.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="lookupFields">The lookup fields.</param>
        /// <param name="lookupValues">The lookup values.</param>
        /// <param name="returnField">The return field.</param>
        /// <param name="mustReturnValue">if set to <c>true</c> [must return value].</param>
        /// <returns></returns>
        public string LookupInterop(string systemId, string entityId,
            ref string[] lookupFields, ref string[] lookupValues, string returnField, bool mustReturnValue)
        {
            // Stores the fields for the iterator query. LookupCustomWhere then replaces them with
            // the names split from the clause built here.
            _lookupFields = lookupFields;
            string customWhere = CreateLookupWhereClause(lookupFields, lookupValues);
            return LookupCustomWhere(systemId, entityId, customWhere, returnField, mustReturnValue);
        }

        /// <summary>
        /// Performs a lookup on a specified Sage CRM entity using a custom where query.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="whereQuery">The where query.</param>
        /// <param name="returnField">The return field.</param>
        /// <param name="mustReturnValue">if set to <c>true</c> [must return value].</param>
        /// <returns></returns>
        public string LookupCustomWhere(string systemId, string entityId,
            string whereQuery, string returnField, bool mustReturnValue)
        {
            // The field names are taken from the where text itself, so a hand-written filter also
            // gets its field list.
            _lookupFields = SplitCustomWhereIntoFields(whereQuery);
            string[] result = LookupInternal(systemId, entityId, whereQuery, new String[] { returnField }, mustReturnValue);
            // Only one return field is requested, so the result is either null or a one-element
            // array.
            return result == null ? null : result[0];
        }

        /// <summary>
        /// Interop-safe variant of the <see cref="LookupReturnMultiVals"/>
        /// method.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="lookupFields">The lookup fields.</param>
        /// <param name="lookupValues">The lookup values.</param>
        /// <param name="returnFields">The return fields.</param>
        /// <param name="mustReturnValue">if set to <c>true</c> [must return value].</param>
        /// <returns></returns>
        public string[] LookupReturnMultiValsInterop(string systemId, string entityId,
            ref string[] lookupFields, ref string[] lookupValues, ref string[] returnFields,
            bool mustReturnValue)
        {
            // Unlike LookupInterop, this does not set _lookupFields. A direct call reuses whatever
            // the previous lookup left there.
            string customWhere = CreateLookupWhereClause(lookupFields, lookupValues);
            return LookupInternal(systemId, entityId, customWhere, returnFields, mustReturnValue);
        }

        /// <summary>
        /// Verifies the picklist value given against the value(s) defined in the
        /// picklist identiified by the entityId and fieldId
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="mustMatch">if set to <c>true</c> [must match].</param>
        /// <returns></returns>
        public bool VerifyDropDownValue(string systemId, string entityId, string fieldId,
            string value, bool mustMatch)
        {
            return PickListValueCache.ValidateDropDownValue(
                systemId, entityId, fieldId, value, mustMatch);
        }

        /// <summary>
        /// Translates the drop down value.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="fieldId">The field identifier.</param>
        /// <param name="value">The value.</param>
        /// <param name="mustMatch">if set to <c>true</c> [must match].</param>
        /// <returns></returns>
        public string TranslateDropDownValue(string systemId, string entityId, string fieldId,
            string value, bool mustMatch)
        {
            return PickListValueCache.TranslateDropDownValue(
                systemId, entityId, fieldId, value, mustMatch);
        }

        /// <summary>
        /// Performs a lookup on a specified Sage CRM entity as per the <see cref="Lookup(string, string, string[], string[], string, bool)"/>
        /// method, with the exception that a multiple return values can be returned.
        /// </summary>
        /// <param name="systemId">The system identifier.</param>
        /// <param name="entityId">The entity identifier.</param>
        /// <param name="lookupFields">The lookup fields.</param>
        /// <param name="lookupValues">The lookup values.</param>
        /// <param name="returnFields">The return fields.</param>
        /// <param name="mustReturnValue">if set to <c>true</c> [must return value].</param>
        /// <returns></returns>
        public string[] LookupReturnMultiVals(string systemId, string entityId,
            string[] lookupFields, string[] lookupValues, string[] returnFields, bool mustReturnValue)
        {
            // Sets _lookupFields before delegating, because the Interop variant does not.
            _lookupFields = lookupFields;
            return LookupReturnMultiValsInterop(systemId, entityId, ref lookupFields,
                ref lookupValues, ref returnFields, mustReturnValue);
        }
        #endregion

        #region Local Methods
        
        private string[] SplitCustomWhereIntoFields(string query)
        {
            // The text is lower-cased first so that "AND" and "And" split like "and". The
            // extracted field names come out lower-cased as a result.
            query = query.ToLower();
            StringTokeniser tokeniser = new StringTokeniser("=|and", false);
            tokeniser.ParseString(query);
            // Non-separator tokens are expected to alternate name, value, name, value. Only even
            // positions are kept. For example, "a=1 and b=2" gives the tokens a,1,b,2 and the
            // fields a,b. Count also holds the separators, so the array is cut to the names found.
            String[] result = new string[tokeniser.Count];

            int offset = 0;
            int count = 0;

            foreach (StringTokeniserToken token in tokeniser)
            {
                if (token.TokenType == StringTokeniserTokenType.Operator) continue;
                if (offset % 2 == 0)
                {
                    result[count] = token.Value;
                    count++;
                }

                offset++;
            }

            Array.Resize(ref result, count);
            return result;
        }        
        #endregion Local Methods
    }
}

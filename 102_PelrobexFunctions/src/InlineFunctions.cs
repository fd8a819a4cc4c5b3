/*
 * Exposes script-callable functions for a transform engine. Each takes loosely typed object
 * arguments and coerces them through one shared static VBScript-style value retriever. Most
 * functions work on the current Transaction, which must be assigned first because its getter
 * throws while it is null. Aggregate and array functions either read the current record (record id
 * ".") or open a TransactionSelector over a copy built by TransactionFactory, optionally filtering
 * each record through GetOperator and AggregateFieldTest. Lookups, counters and web service
 * lookups go through lazily created factories, and async work runs synchronously via
 * AsyncHelpers.RunSync. Registered values and the ISO country lookup are kept per instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json.Linq;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Data.Repository.Implementations;
using Pelrobex.Functions.Counter;
using Pelrobex.Functions.Lookup;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Exceptions;
using Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.Implementations;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Reflection;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.Xml;
using IntManFieldTypeEnum = Pelrobex.Resources.IntManFieldTypeEnum;
using Transaction = Pelrobex.Data.Transform.Transaction;
using TransactionSelector = Pelrobex.Data.Transform.TransactionSelector;
using Encryption = Pelrobex.Utils.Encryption;
using Pelrobex.Connectors;
using MediatR;

namespace Pelrobex.Functions
{
    /// <summary>
    /// COM-visible so a script host can call the public methods by name; arguments arrive as object
    /// and are converted inside each method rather than by the marshaller.
    /// </summary>
    [ComVisible(true)]
    public class InlineFunctions : Pelrobex.Scripting.Common.Model.IAcceptTransaction
    {
        /// <summary>
        /// Only stores dependencies and sets up lazy factories, so nothing touches the mediator,
        /// database or script evaluator until a function that needs it is first called.
        /// ConfigurationServices supplies both the file system abstraction and the configuration
        /// used later by TransactionFactory and the country lookup.
        /// </summary>
        public InlineFunctions(Pelrobex.Data.Transform.ITransformAuditController auditController,
            Pelrobex.Data.Transform.Webservices.HttpConnection httpConnection,
            IVbScriptEvaluatorFactory scriptEvaluatorFactory,
            IMediator mediator,
            ICustomConnectorLookup customConnectorLookup,
            ConfigurationServices configurationServices,
            IManagedDatabaseConnectionFactory managedDatabaseConnectionFactory)
        {
            _auditController = auditController;
            _httpConnection = httpConnection;
            _scriptEvaluatorFactory = scriptEvaluatorFactory;
            _mediator = mediator;
            _customConnectorLookup = customConnectorLookup;
            _fileSystem = configurationServices.FileSystem;
            _managedDatabaseConnectionFactory = managedDatabaseConnectionFactory;
            _configurationServices = configurationServices;

            // The counter factory asks the evaluator factory for a default-options evaluator only
            // on first access of _counterFactory.Value, which happens in GetCounterSequence.
            _counterFactory = new Lazy<CounterFactory>(() => new CounterFactory(
                _mediator,
                _scriptEvaluatorFactory.Get(VBScriptOptions.DefaultOptions)
                ));

            // The web service, table and tiered lookup factories are each created once per
            // instance on first use and then reused for every later call.
            _webserviceLookupFactory = new Lazy<Pelrobex.Data.Transform.Lookup.WebserviceLookupFactory>(() => new Pelrobex.Data.Transform.Lookup.WebserviceLookupFactory(_mediator));
            _lookupFactory = new Lazy<LookupFactory>(() => new LookupFactory(_mediator, _managedDatabaseConnectionFactory));
            _tieredLookup = new Lazy<TieredLookup>(() => new TieredLookup(_mediator));
        }

        /// <summary>
        /// The getter throws NullAuditControllerException with a resource message when no
        /// controller is set. WriteToLog goes through this getter, so logging fails loudly rather
        /// than silently.
        /// </summary>
        public Pelrobex.Data.Transform.ITransformAuditController AuditController
        {
            get
            {
                // Check throws the named exception type when the condition is false, so this line
                // is the null guard for every read of the property.
                ExceptionExtensions.Check<NullAuditControllerException>(_auditController != null, FunctionsRsrc.NULL_AUDIT_EXCEPTION);
                return _auditController;
            }
            set
            {
                _auditController = value;
            }
        }

        /// <summary>
        /// Holds the record the script is running against. Reading it before assignment throws
        /// NullTransactionException, which is why most functions below fail fast without a
        /// transaction.
        /// </summary>
        public Transaction Transaction
        {
            get
            {
                // Same guard pattern as AuditController: the check runs before the backing field
                // is returned.
                ExceptionExtensions.Check<NullTransactionException>(_transaction != null, FunctionsRsrc.NULL_TRANSACTION_EXCEPTION);
                return _transaction;
            }
            set
            {
                // Assigning also refreshes _transformId, which the web calls pass along, so the
                // two always stay in step.
                _transaction = value;
                if (value != null)
                {
                    // The transform id is read through Definition.TransformDefinition of the new
                    // transaction. Setting null clears the cached id as well.
                    _transformId = _transaction.Definition.TransformDefinition.TransformId;
                    return;
                }
                _transformId = null;
            }
        }

        /// <summary>
        /// Set by Check just before it throws, so a caller can inspect the last validation failure
        /// after catching it.
        /// </summary>
        public Exception Exception { get; set; }

        #region Fields

        /// <summary>
        /// Lazy table-lookup factory, used by Lookup, LookupDB and LookupWhere through
        /// LookupPrivate.
        /// </summary>
        private Lazy<LookupFactory> _lookupFactory;

        private Transaction _transaction;
        private Pelrobex.Data.Transform.ITransformAuditController _auditController;
        private readonly Pelrobex.Data.Transform.Webservices.HttpConnection _httpConnection;
        private readonly IVbScriptEvaluatorFactory _scriptEvaluatorFactory;
        private readonly IMediator _mediator;
        private readonly ICustomConnectorLookup _customConnectorLookup;
        private readonly Lazy<CounterFactory> _counterFactory;
        private readonly Lazy<Pelrobex.Data.Transform.Lookup.WebserviceLookupFactory> _webserviceLookupFactory;
        private readonly Lazy<TieredLookup> _tieredLookup;
        /// <summary>
        /// Created on the first country lookup call by InitCountryLookup and reused afterwards; it
        /// is not readonly because of that deferred assignment.
        /// </summary>
        private ExternalLookup _isoCountryLookup;
        private readonly IFileSystem _fileSystem;
        private IManagedDatabaseConnectionFactory _managedDatabaseConnectionFactory;
        private ConfigurationServices _configurationServices;
        /// <summary>
        /// Cached from the current transaction's definition by the Transaction setter and null when
        /// no transaction is set.
        /// </summary>
        private string _transformId;

        /// <summary>
        /// Per-instance store for RegisterValue and GetRegisteredValue, keyed by the joined key
        /// string from GenerateRegisteredValueKey; values persist as long as this instance does.
        /// </summary>
        private Dictionary<string, Object> _registeredValues = new Dictionary<string, Object>();
        /// <summary>
        /// Shared by all instances; every STR, NUM, DATE and BOOL conversion in this class goes
        /// through it, and the cast means the default retriever must be a
        /// VBScriptEsqueValueRetriever or type initialisation fails.
        /// </summary>
        private static readonly VBScriptEsqueValueRetriever _vbScriptValRetriever = (VBScriptEsqueValueRetriever)DefaultRuntimeSupportClassFactory.DefaultVBScriptValueRetriever;
        /// <summary>
        /// Shared runtime support used for ISNULL, ISEMPTY and ISNUMERIC checks on optional
        /// arguments; comparisons in AggregateFieldTest and IsIn call
        /// DefaultRuntimeSupportClassFactory.Get() again instead of using this field.
        /// </summary>
        private static readonly IProvideVBScriptCompatFunctionalityToIndividualRequests _runtimeSupport = DefaultRuntimeSupportClassFactory.Get();
        #endregion

        #region iFormattableObjects Functions
        /// <summary>
        /// Formats a value with a VBScript-style format string through VarFormat.
        /// </summary>
        public object Format(object value, object formatString)
        {
            if (formatString == DBNull.Value)
                return 1;

            // A null value or an empty string short-circuits to an empty string before the format
            // string is converted.
            if (value == null || (value as string) != null && string.IsNullOrEmpty(value as string))
                return string.Empty;

            // The format argument is coerced to text with an empty-string default, so numbers or
            // other objects can be passed as the pattern.
            string fs = _vbScriptValRetriever.STR(formatString, string.Empty);
            return VarFormat.Format(value, fs, 0, 0);
        }


        /// <summary>
        /// Parses with DateTime.TryParse under the current culture, so any string that parses is
        /// accepted, not only ISO 8601 text.
        /// </summary>
        public object ISO8601ToDate(object isoDateTime)
        {
            var outputDate = DateTime.MinValue;
            // On a failed parse this throws FormatException carrying the original argument in the
            // message.
            ExceptionExtensions.Check<FormatException>(DateTime.TryParse(_vbScriptValRetriever.STR(isoDateTime, string.Empty), out outputDate), FunctionsRsrc.ISO8601_DATE_CONVERSION_ERROR, isoDateTime);

            // ToLocalTime treats an Unspecified kind as UTC, so a string with no offset is shifted
            // by the local offset; strings with an offset come back already as Local and are left
            // unchanged.
            return outputDate.ToLocalTime();
        }
        #endregion

        #region String Functions
        /// <summary>
        /// Lower-cases the whole string first, because TextInfo.ToTitleCase leaves words that are
        /// entirely upper case unchanged; "HELLO WORLD" becomes "Hello World".
        /// </summary>
        public object TitleCase(object str)
        {
            // VAL unwraps the script value first so a DBNull coming from the script can be seen by
            // the next check.
            str = _vbScriptValRetriever.VAL(str, string.Empty);

            if (str == DBNull.Value)
                return 1;

            string caseString = _vbScriptValRetriever.STR(str, string.Empty);
            // Uses the current thread culture's TextInfo, so title-casing rules follow the host
            // culture.
            return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(caseString.ToLower());
        }

        /// <summary>
        /// Tests compareString against toString as a Wildcard pattern. Null handling comes first: a
        /// DBNull on one side only matches when the other side is DBNull or an empty string.
        /// </summary>
        public bool StringLike(object compareString, object toString)
        {
            compareString = _vbScriptValRetriever.VAL(compareString, string.Empty);
            toString = _vbScriptValRetriever.VAL(toString, string.Empty);

            // Example: compareString DBNull with toString "" gives true; with toString "A*" gives
            // false.
            if (compareString == DBNull.Value)
            {
                if (toString == DBNull.Value || _vbScriptValRetriever.STR(toString, string.Empty) == string.Empty)
                    return true;
                return false;
            }
            else if (toString == DBNull.Value)
            {
                // Mirror case: toString is DBNull, so only an empty compareString counts as a
                // match.
                if(_vbScriptValRetriever.STR(compareString, string.Empty) == string.Empty)
                    return true;
                return false;
            }

            string compareString_ = _vbScriptValRetriever.STR(compareString, string.Empty);
            // The pattern side is built from toString; the Wildcard class decides the pattern
            // syntax and matching.
            Wildcard wildcard = new Wildcard(_vbScriptValRetriever.STR(toString, string.Empty));
            return wildcard.IsMatch(compareString_);
        }

        /// <summary>
        /// Empty input returns an empty string without calling Encryption, so an empty value stays
        /// empty after encryption.
        /// </summary>
        public object EncryptString(object str)
        {
            string strVal = _vbScriptValRetriever.STR(str, string.Empty);
            if (string.IsNullOrEmpty(strVal))
                return string.Empty;
            return Encryption.EncryptString(strVal);
        }

        #endregion

        #region Date Functions
        /// <summary>
        /// Returns the last day of a month by asking DateSerial for day 0 of the following month.
        /// Example: month 2, year 2024 gives DateSerial(2024, 3, 0), which is 1 March minus one
        /// day, 29 February, so 29 is returned.
        /// </summary>
        public object LastDayInMonth(object monthValue, object yearValue)
        {
            // The year is coerced with NUM and then Convert.ToInt32, so a fractional year is
            // rounded by Convert's banker's rounding.
            int year = Convert.ToInt32(_vbScriptValRetriever.NUM(yearValue));

            // Negative years throw ArgumentOutOfRangeException, so DateSerial only receives zero
            // or positive years from here.
            ExceptionExtensions.Check<ArgumentOutOfRangeException>(year >= 0, FunctionsRsrc.LAST_DAY_IN_MONTH_NEG_YEAR, year);

            // A null month becomes 11, so DateSerial(year, 12, 0) lands on 30 November and 30 is
            // returned.
            int month = monthValue == null ? 11 : Convert.ToInt32(_vbScriptValRetriever.NUM(monthValue));

            // Day 0 is outside the Gregorian fast path in DateSerial, so the calendar arithmetic
            // branch always runs here; month 13 therefore rolls into February of the next year and
            // returns 31.
            return Day(DateSerial(year, month + 1, 0));
        }

        /// <summary>
        /// DBNull converts the VBScript zero date rather than throwing; any other value goes
        /// through DATE and then ToLocalTime, which assumes UTC for Unspecified values.
        /// </summary>
        public object UTCToLocalTime(object dateTime)
        {
            return (dateTime == DBNull.Value ? Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.VBScriptConstants.ZeroDate : _vbScriptValRetriever.DATE(dateTime)).ToLocalTime();
        }

        /// <summary>
        /// Inverse of UTCToLocalTime with the same DBNull handling; ToUniversalTime treats
        /// Unspecified values as local time.
        /// </summary>
        public object LocalToUTCTime(object dateTime)
        {
            return (dateTime == DBNull.Value ? Pelrobex.Scripting.Eval.VbScript.RuntimeSupport.VBScriptConstants.ZeroDate : _vbScriptValRetriever.DATE(dateTime)).ToUniversalTime();
        }


        #endregion

        #region Hashing
        /// <summary>
        /// The method name is passed as text and all values are hashed together by
        /// Hasher.HashString; a single value is wrapped into a one-element array first.
        /// </summary>
        public object HashString(object hashMethod, object strings)
        {
            var method = ConvertToString(hashMethod);
            // ConvertObjectToArray wraps a scalar, and ArrayUtils then turns every element into a
            // string before hashing.
            var hashStrings = ArrayUtils.ConvertToString(ConvertObjectToArray(strings));

            return Pelrobex.Utils.Cryptography.Hasher.HashString(method, hashStrings);
        }
        #endregion

        #region Aggregate Functions
        /// <summary>
        /// Numeric codes 1 to 6 accepted by GetOperator when a script passes the operation as a
        /// number, for example 5 for greater-than.
        /// </summary>
        enum AggregateTestOperator : int
        {
            Eq = 1,
            Neq = 2,
            Lt = 3,
            Lte = 4,
            Gt = 5,
            Gte = 6
        }

        /// <summary>
        /// Each aggregate supplies one of these to receive field values that pass the optional
        /// test; the callback accumulates into variables captured from the calling method.
        /// </summary>
        delegate void AggregateFunctionCallback(object value);

        /// <summary>
        /// Takes recordId first and field second, unlike the other aggregates. With no field it
        /// counts the child records of recordId that pass the test; with a field it counts the
        /// values RunAggregate delivers, so array items on the current record each count once.
        /// </summary>
        public object Count(object recordId, object field = null, object testField = null, object testValue = null, object testOperation = null)
        {
            int result = 0;
            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId_ = _vbScriptValRetriever.STR(recordId, string.Empty);
            
            // An empty or null field selects record counting over a fresh selector instead of
            // value counting.
            if (field == null || string.IsNullOrEmpty(fieldName))
            {
                // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
                var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition,
                    Transaction.Data.OwnerDocument,
                    _configurationServices);

                // The selector is scoped to the current transaction context, returns records of
                // recordId, and the "*" search matches every record of that id.
                var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
                lookupSelector.ReturnTransaction = recordId_;
                lookupSelector.AddSearch(recordId_, "*");
                lookupSelector.Open();

                // A null or empty testField disables filtering; otherwise its text names the field
                // tested on each record.
                string tField = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
                bool doTest = !string.IsNullOrEmpty(tField);
                bool validatedTest = false;
                Pelrobex.Resources.IntManFieldTypeEnum valueType = Pelrobex.Resources.IntManFieldTypeEnum.eString;
                // The operator is only parsed when a test is active, so an invalid operation
                // string is ignored when no test field is given.
                AggregateTestOperator op = doTest ? GetOperator(testOperation, "Count") : AggregateTestOperator.Eq;

                // Each Read advances lookupSelector.Item to the next child record until none
                // remain.
                while (lookupSelector.Read())
                {
                    bool doOp = true;

                    if (doTest)
                    {
                        // Field type lookup and test value conversion run once, on the first
                        // record, and the converted value is reused for the rest.
                        if (!validatedTest)
                        {
                            // The test field's type comes from the first record's definition;
                            // binary fields are rejected with NotImplementedException.
                            valueType = lookupSelector.Item.Definition.FieldByName(tField).Type;
                            ExceptionExtensions.Check<NotImplementedException>(!(valueType == IntManFieldTypeEnum.eBinary), "Binary Fields are not supported.");
                            // testValue is overwritten with its converted form, so later records
                            // compare against the already-typed value.
                            testValue = ConvertValueByFieldType(testValue, valueType, "testValue", "Count");
                            validatedTest = true;
                        }

                        object recordValue = lookupSelector.Item.GetValue(tField);
                        // AggregateFieldTest converts the record's value to the same field type
                        // before comparing, so both sides share one type.
                        doOp = AggregateFieldTest(testValue, recordValue, valueType, op, "Count");
                    }

                    if (doOp)
                        result++;
                }
                return result;
            }

            // Value counting: every value passed to the callback adds one, including empty values.
            AggregateFunctionCallback callback = value => result++;

            // Note the argument order: RunAggregate takes field before recordId, which is the
            // reverse of Count's own parameters.
            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "Count");

            return result;
        }

        /// <summary>
        /// Counts distinct string forms of the values; values are compared by ToString, so the
        /// number 1 and the text "1" count once.
        /// </summary>
        public object DistinctCount(object field, object recordId, object testField = null, object testValue = null, object testOperation = null)
        {
            HashSet<string> set = new HashSet<string>();
            // Null values are kept as a null key; HashSet allows one null, so all nulls together
            // count as one distinct value.
            AggregateFunctionCallback callback = value =>
            {
                var valueStr = value != null ? value.ToString() : null;
                if (!set.Contains(valueStr))
                    set.Add(valueStr);
            };

            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "DistinctCount");

            return set.Count;
        }

        public object Sum(object field, object recordId, object testField = null, object testValue = null, object testOperation = null)
        {
            double result = 0;
            // A value that NUM cannot convert makes the whole Sum call throw rather than being
            // skipped.
            AggregateFunctionCallback callback = value => result += Convert.ToDouble(_vbScriptValRetriever.NUM(value)); 

            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "Sum");

            return result;
        }

        /// <summary>
        /// Smallest numeric value that passes the test, compared as double.
        /// </summary>
        public object Minimum(object field, object recordId, object testField = null, object testValue = null, object testOperation = null)
        {
            double? result = null;
            AggregateFunctionCallback callback = delegate(object value)
                                                 	{
                                                 		double num = Convert.ToDouble(_vbScriptValRetriever.NUM(value));
                                                 		// The first value seeds the result because result
                                                 		// has no value yet; after that only strictly smaller
                                                 		// values replace it.
                                                 		result = !result.HasValue || num < result.Value ? num : result.Value;
                                                 	};

            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "Minimum");

            // With no values at all the nullable is still empty and 0 is returned, so an empty set
            // and a true minimum of 0 look the same.
            return result.GetValueOrDefault();
        }

        /// <summary>
        /// Largest numeric value, with the same seeding and empty-set rule as Minimum.
        /// </summary>
        public object Maximum(object field, object recordId, object testField = null, object testValue = null, object testOperation = null)
        {
            double? result = null;
            AggregateFunctionCallback callback = delegate(object value)
                                                 	{
                                                 		double num = Convert.ToDouble(_vbScriptValRetriever.NUM(value));
                                                 		result = !result.HasValue || num > result.Value ? num : result.Value;
                                                 	};

            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "Maximum");

            return result.GetValueOrDefault();
        }

        /// <summary>
        /// Joins value strings with the separator between them; for values "a", "b", "c" and
        /// separator "," the result is "a,b,c".
        /// </summary>
        public object Concatenate(object field, object recordId, object separator, object testField = null, object testValue = null, object testOperation = null)
        {
            bool hasAdded = false;
            StringBuilder result = new StringBuilder();
            // The separator is appended through StringBuilder.Append(object), so any separator
            // value is rendered with its own ToString.
            AggregateFunctionCallback callback = value =>
            {
                // hasAdded keeps the separator out of the front: it is only appended before the
                // second and later values.
                if (hasAdded)
                    result.Append(separator);
                hasAdded = true;
                result.Append(value.ToString());
            };

            RunAggregate(field, recordId, callback, testField, testValue, testOperation, "Concatenate");

            return result.ToString();
        }

        /// <summary>
        /// Sets the named field to the given value on every child record of recordId that the
        /// selector reads; the third argument true is passed through to SetFieldValue.
        /// </summary>
        public object SubPushDown(object field, object recordId, object value)
        {
            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId_ = _vbScriptValRetriever.STR(recordId, string.Empty);

            // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
            var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition, 
                Transaction.Data.OwnerDocument,
                _configurationServices);

            var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
            lookupSelector.ReturnTransaction = recordId_;
            lookupSelector.AddSearch(recordId_, "*");
            lookupSelector.Open();

            // No test field here, so every record read is updated; zero records means no writes.
            while (lookupSelector.Read())
                lookupSelector.Item.SetFieldValue(fieldName, value, true);

            return string.Empty;
        }

        #region Array Functions

        /// <summary>
        /// Returns the first element of an array, or the first value of a field either on the
        /// current record (".") or across child records of the given id, optionally filtered by a
        /// field test.
        /// </summary>
        public object First(object arrayOrRecordId, object field = null, object testField = null, object testValue = null, object testOperation = null)
        {
            string nullStr = string.Empty;

            // MS Scripting Runtimes handles Arrays in VBS, for most part, as IList implementers, but we handle it in painful special cases
            var arrayArg = arrayOrRecordId as Array;
            // An empty array returns an empty string instead of throwing.
            if (arrayArg != null) return arrayArg.Length > 0 ? arrayArg.GetValue(0) : string.Empty;

            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId = _vbScriptValRetriever.STR(arrayOrRecordId, string.Empty);

            // "." selects the current transaction; for an ArrayList field the first list element
            // is returned.
            if (recordId == ".")
            {
                if (Transaction.IsFieldSet(fieldName))
                {
                    object result = Transaction.GetValue(fieldName);

                    // On the current record the test is evaluated once against that record's
                    // testField value, and testValue is compared without being converted first.
                    string tField = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
                    bool doTest = !string.IsNullOrEmpty(tField);
                    AggregateTestOperator op = doTest ? GetOperator(testOperation, "First") : AggregateTestOperator.Eq;
                    bool doOp = true;

                    if (doTest)
                    {
                        Pelrobex.Resources.IntManFieldTypeEnum valueType = Transaction.Definition.FieldByName(tField).Type;
                        object recordValue = Transaction.GetValue(tField);
                        doOp = AggregateFieldTest(testValue, recordValue, valueType, op, "First");
                    }

                    
                    // An empty ArrayList falls through to the empty-string return below.
                    if (result is ArrayList)
                    {
                        ArrayList list = (ArrayList)result;
                        if (list.Count > 0) return list[0];
                    }
                    else if (doOp)
                        return result;
                }
                return string.Empty;
            }

            // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
            var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition, 
                Transaction.Data.OwnerDocument,
                _configurationServices);

            var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
            // Child path: search all records of recordId and return the field from the first
            // record that passes the test.
            lookupSelector.ReturnTransaction = recordId;
            lookupSelector.AddSearch(recordId, "*");
            lookupSelector.Open();

            string tField2 = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
            bool doTest2 = !string.IsNullOrEmpty(tField2);
            bool validatedTest2 = false;
            Pelrobex.Resources.IntManFieldTypeEnum valueType2 = Pelrobex.Resources.IntManFieldTypeEnum.eString;
            AggregateTestOperator op2 = doTest2 ? GetOperator(testOperation, "First") : AggregateTestOperator.Eq;

            // Returns as soon as a record passes, so later records are never read.
            while (lookupSelector.Read())
            {
                bool doOp = true;

                if (doTest2)
                {
                    // The test field type is taken from the first record read and the test value
                    // is converted once, as in Count.
                    if (!validatedTest2)
                    {
                        valueType2 = lookupSelector.Item.Definition.FieldByName(tField2).Type;
                        ExceptionExtensions.Check<NotImplementedException>(!(valueType2 == IntManFieldTypeEnum.eBinary), "Binary Fields are not supported.");
                        testValue = ConvertValueByFieldType(testValue, valueType2, "testValue", "First");
                        validatedTest2 = true;
                    }

                    object recordValue = lookupSelector.Item.GetValue(tField2);
                    doOp = AggregateFieldTest(testValue, recordValue, valueType2, op2, "First");
                }

                // The returned value is the field of the first passing record, which may itself be
                // null or an empty value.
                if (doOp)
                    return lookupSelector.Item.GetValue(fieldName);
            }

            return nullStr;        // VBS in old ASP world always returns empty strings for objects that don't exist.
        }

        /// <summary>
        /// Mirror of First that returns the last element or last matching record value.
        /// </summary>
        public object Last(object arrayOrRecordId, object field = null, object testField = null, object testValue = null, object testOperation = null)
        {
            string nullStr = string.Empty;

            // MS Scripting Runtimes handles Arrays in VBS, for most part, as IList implementers, but we handle it in painful special cases
            var arrayArg = arrayOrRecordId as Array;
            // For arrays the element at Length - 1 is returned; an empty array returns an empty
            // string.
            if (arrayArg != null) return arrayArg.Length > 0 ? arrayArg.GetValue(arrayArg.Length - 1) : string.Empty;

            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId = _vbScriptValRetriever.STR(arrayOrRecordId, string.Empty);

            if (recordId == ".")
            {
                if (Transaction.IsFieldSet(fieldName))
                {
                    object result = Transaction.GetValue(fieldName);

                    string tField = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
                    bool doTest = !string.IsNullOrEmpty(tField);
                    AggregateTestOperator op = doTest ? GetOperator(testOperation, "Last") : AggregateTestOperator.Eq;
                    bool doOp = true;

                    if (doTest)
                    {
                        Pelrobex.Resources.IntManFieldTypeEnum valueType = Transaction.Definition.FieldByName(tField).Type;
                        object recordValue = Transaction.GetValue(tField);
                        doOp = AggregateFieldTest(testValue, recordValue, valueType, op, "Last");
                    }

                    
                    // For an ArrayList on the current record both a non-empty list and a passing
                    // test are required before the last element is returned.
                    if (result is ArrayList)
                    {
                        ArrayList list = (ArrayList)result;
                        if (list.Count > 0 & doOp) return list[list.Count - 1];
                    }
                    else if (doOp)
                        return result;
                }
                return nullStr;
            }

            // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
            var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition,
                Transaction.Data.OwnerDocument,
                _configurationServices);

            var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
            lookupSelector.ReturnTransaction = recordId;
            lookupSelector.AddSearch(recordId, "*");
            lookupSelector.Open();

            string tField2 = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
            bool doTest2 = !string.IsNullOrEmpty(tField2);
            bool validatedTest2 = false;
            Pelrobex.Resources.IntManFieldTypeEnum valueType2 = Pelrobex.Resources.IntManFieldTypeEnum.eString;
            AggregateTestOperator op2 = doTest2 ? GetOperator(testOperation, "Last") : AggregateTestOperator.Eq;
            // Holds the field value of the latest passing record; each match overwrites it, so
            // after the loop it is the last one.
            object result2 = null;

            while (lookupSelector.Read())
            {
                bool doOp = true;

                if (doTest2)
                {
                    if (!validatedTest2)
                    {
                        valueType2 = lookupSelector.Item.Definition.FieldByName(tField2).Type;
                        ExceptionExtensions.Check<NotImplementedException>(!(valueType2 == IntManFieldTypeEnum.eBinary), "Binary Fields are not supported.");
                        testValue = ConvertValueByFieldType(testValue, valueType2, "testValue", "Last");
                        validatedTest2 = true;
                    }

                    object recordValue = lookupSelector.Item.GetValue(tField2);
                    doOp = AggregateFieldTest(testValue, recordValue, valueType2, op2, "Last");
                }

                // Every record is read to the end, unlike First, because only the final match
                // counts.
                if (doOp)
                {
                    result2 = lookupSelector.Item.GetValue(fieldName);
                }
            }

            // A null field on the last matching record is indistinguishable from no match; both
            // return an empty string.
            if (result2 != null)
            {
                return result2;
            }

            return nullStr;        // VBS in old ASP world always returns empty strings for objects that don't exist.
        }

        /// <summary>
        /// True when the current transaction has no previous sibling.
        /// </summary>
        public bool IsFirst()
        {
            return Transaction.PreviousTransaction == null;
        }

        /// <summary>
        /// True when the current transaction has no next sibling.
        /// </summary>
        public bool IsLast()
        {
            return Transaction.NextTransaction == null;
        }

        /// <summary>
        /// Checks whether testValue equals any element of an array, any item of a field on the
        /// current record, or the field on any child record of the given id.
        /// </summary>
        public bool IsIn(object testValue, object arrayOrRecordId, object field = null)
        {
            // Equality uses the VBScript runtime EQ and BOOL, so comparisons follow script
            // coercion rules; the lambda captures the testValue parameter, so later reassignments
            // of it change what is compared.
            Func<object, bool> AreEqual = val => _vbScriptValRetriever.BOOL(DefaultRuntimeSupportClassFactory.Get().EQ(val, testValue));

            // MS Scripting Runtimes handles Arrays in VBS, for most part, as IList implementers, but we handle it in painful special cases
            var arrayArg = arrayOrRecordId as Array;
            // Arrays are scanned element by element and stop at the first equal one.
            if (arrayArg != null)
            {
                for (int i = 0; i < arrayArg.Length; ++i)
                {
                    if (AreEqual(arrayArg.GetValue(i)))
                        return true;
                }
                return false;
            }

            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId = _vbScriptValRetriever.STR(arrayOrRecordId, string.Empty);

            // "." reads the current record; an unset field counts as not found.
            if (recordId == ".")
            {
                if (Transaction.IsFieldSet(fieldName))
                {
                    var field_ = Transaction.GetValue(fieldName);
                    // A multi-valued field is stored as an ArrayList and each item is compared in
                    // turn; a single value is compared directly.
                    if (field_ is ArrayList)
                    {
                        ArrayList fieldArray = (ArrayList)field_;
                        for (int i = 0; i < fieldArray.Count; ++i)
                        {
                            if (AreEqual(fieldArray[i]))
                                return true;
                        }
                        return false;
                    }
                    return AreEqual(field_);
                }
                return false;
            }

            // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
            var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition, 
                Transaction.Data.OwnerDocument,
                _configurationServices);

            var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
            lookupSelector.ReturnTransaction = recordId;
            lookupSelector.AddSearch(recordId, "*");
            lookupSelector.Open();

            // Reads every child record until one matches; the field type comes from each record's
            // definition.
            while (lookupSelector.Read())
            {
                // The generic .NET code is pretty weakly typed, which can cause problems when comparing boxed values that haven't been coerced into the right type for comparison.
                object fieldValue = lookupSelector.Item.GetValue(fieldName);
                Pelrobex.Resources.IntManFieldTypeEnum fieldRecordType = lookupSelector.Item.Definition.FieldByName(fieldName).Type;

                // Both sides are converted to the field's type so that, for example, the text "5"
                // and the number 5 compare equal on a numeric field.
                object toTestValue = ConvertValueByFieldType(fieldValue, fieldRecordType, "testValue", "IsIn");
                // Reassigning testValue is seen by the AreEqual lambda, so from the second record
                // on the already-converted value is converted again.
                testValue = ConvertValueByFieldType(testValue, fieldRecordType, "testValue", "IsIn");

                bool OK = AreEqual(toTestValue);

                if (OK)
                    return OK;
            }

            return false;
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Shared entry for Count with a field, DistinctCount, Sum, Minimum, Maximum and
        /// Concatenate: "." uses the current record, any other record id uses its child records.
        /// callingFunction only feeds error messages.
        /// </summary>
        private void RunAggregate(object field, object recordId, AggregateFunctionCallback callback, object testField, object testValue, object testOperation, string callingFunction)
        {
            string fieldName = _vbScriptValRetriever.STR(field, string.Empty);
            string recordId_ = _vbScriptValRetriever.STR(recordId, string.Empty);

            // The comparison is exact, so " ." or an empty string is treated as a child record id.
            if (recordId_ == ".")
            {
                RunInlineAggregate(fieldName, callback, testField, testValue, testOperation, callingFunction);
            }
            else
            {
                RunChildTransactionAggregate(fieldName, recordId_, callback, testField, testValue, testOperation, callingFunction);
            }
        }

        /// <summary>
        /// Applies the callback to the current record's field value, or to each item when the value
        /// is an ArrayList.
        /// </summary>
        private void RunInlineAggregate(string field, AggregateFunctionCallback callback, object testField, object testValue, object testOperation, string callingFunction)
        {
            // An unset field delivers nothing, so aggregates return their empty results.
            if (!Transaction.IsFieldSet(field))
                return;

            object result = Transaction.GetValue(field);

            string tField = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
            bool doTest = !string.IsNullOrEmpty(tField);
            // The test is decided once for the whole record, not per array item.
            AggregateTestOperator op = doTest ? GetOperator(testOperation, callingFunction) : AggregateTestOperator.Eq;
            bool doOp = true;

            // Here the test value is passed unconverted; only the record's value is coerced by
            // AggregateFieldTest.
            if (doTest)
            {
                Pelrobex.Resources.IntManFieldTypeEnum valueType = Transaction.Definition.FieldByName(tField).Type;
                object recordValue = Transaction.GetValue(tField);
                doOp = AggregateFieldTest(testValue, recordValue, valueType, op, callingFunction);
            }

            // When the test fails, doOp is false and no list item reaches the callback; when it
            // passes, all items do.
            if (result is ArrayList)
            {
                ArrayList list = (ArrayList)result;
                for (int i = 0; i < list.Count; ++i)
                {
                    if (doOp)
                        callback(list[i]);
                }
            }
            else if (doOp)
            {
                callback(result);
            }
        }

        /// <summary>
        /// Feeds the field value of every child record of recordId that passes the optional test to
        /// the callback.
        /// </summary>
        private void RunChildTransactionAggregate(string field, string recordId, AggregateFunctionCallback callback, object testField, object testValue, object testOperation, string callingFunction)
        {
            // Create a new disconnected copy as we cannot afford to make the current transaction dirty.
            var provider = new Data.Transform.TransactionFactory(Transaction.Definition.TransformDefinition,
                Transaction.Data.OwnerDocument,
                _configurationServices);

            var lookupSelector = provider.CreateTransactionSelector(Transaction.Context);
            lookupSelector.ReturnTransaction = recordId;
            lookupSelector.AddSearch(recordId, "*");
            lookupSelector.Open();

            string tField = _runtimeSupport.ISNULL(testField) || _runtimeSupport.ISEMPTY(testField) ? string.Empty : _vbScriptValRetriever.STR(testField);
            bool doTest = !string.IsNullOrEmpty(tField);
            // Ensures the field type lookup and test value conversion happen only once, on the
            // first record.
            bool validatedTest = false;
            Pelrobex.Resources.IntManFieldTypeEnum valueType = Pelrobex.Resources.IntManFieldTypeEnum.eString;
            AggregateTestOperator op = doTest ? GetOperator(testOperation, callingFunction) : AggregateTestOperator.Eq;

            // Each iteration works on a fresh Item from the selector.
            while (lookupSelector.Read())
            {
                Transaction item = lookupSelector.Item;
                bool doOp = true;

                if (doTest)
                {
                    // A binary test field reaches ConvertValueByFieldType's default branch and
                    // surfaces as a FormatException.
                    if (!validatedTest)
                    {
                        valueType = item.Definition.FieldByName(tField).Type;
                        // testValue becomes the converted value for all later records.
                        testValue = ConvertValueByFieldType(testValue, valueType, "testValue", callingFunction);
                        validatedTest = true;
                    }

                    object recordValue = item.GetValue(tField);
                    doOp = AggregateFieldTest(testValue, recordValue, valueType, op, callingFunction);
                }

                // The field read is lookupSelector.Item, the same record as item above.
                if (doOp)
                    callback(lookupSelector.Item.GetValue(field));
            }
        }

        /// <summary>
        /// Converts the record value to rhsType and compares it to testValue with the VBScript
        /// runtime operator chosen by operation; the result is coerced to bool. Example: operation
        /// Gt, record value "12" on a long integer field and testValue 10 gives GT(12, 10), which
        /// is true.
        /// </summary>
        private bool AggregateFieldTest(object testValue, object fieldValue, Pelrobex.Resources.IntManFieldTypeEnum rhsType, AggregateTestOperator operation, string functionName)
        {
            // argName is reported as "testValue" even though it is the record's own value being
            // converted.
            object fieldValue_ = ConvertValueByFieldType(fieldValue, rhsType, "testValue", functionName);

#pragma warning disable CS0618 // yes this is obsolete, suppress CS0618 here until the entire typing model is sorted (should be the least of our worries if this is still here)
            var vbScriptRuntime = _vbScriptValRetriever;
#pragma warning restore
            object result;

            // Each branch calls the runtime comparison with the record value on the left, so Lt
            // means record value less than testValue.
            switch (operation)
            {
                case AggregateTestOperator.Eq:
                    result = DefaultRuntimeSupportClassFactory.Get().EQ(fieldValue_, testValue);
                    break;
                case AggregateTestOperator.Neq:
                    result = DefaultRuntimeSupportClassFactory.Get().NOTEQ(fieldValue_, testValue);
                    break;
                case AggregateTestOperator.Gt:
                    result = DefaultRuntimeSupportClassFactory.Get().GT(fieldValue_, testValue);
                    break;
                case AggregateTestOperator.Gte:
                    result = DefaultRuntimeSupportClassFactory.Get().GTE(fieldValue_, testValue);
                    break;
                case AggregateTestOperator.Lt:
                    result = DefaultRuntimeSupportClassFactory.Get().LT(fieldValue_, testValue);
                    break;
                case AggregateTestOperator.Lte:
                    result = DefaultRuntimeSupportClassFactory.Get().LTE(fieldValue_, testValue);
                    break;
                // Reached when GetOperator casts a number outside 1 to 6, such as 7, which it does
                // not range-check.
                default:
                    throw new InvalidOperationException();
            }

            // The runtime comparison returns an object, so BOOL turns it into a .NET bool.
            return vbScriptRuntime.BOOL(result);
        }

        /// <summary>
        /// Coerces a value to the script type matching a field type; any failure, including an
        /// unsupported type, is rethrown as FormatException naming the argument, function and field
        /// type.
        /// </summary>
        private object ConvertValueByFieldType(object value, Pelrobex.Resources.IntManFieldTypeEnum valueType, string argName, string functionName)
        {
            object result = default(object);
            try
            {
                // Long integer and decimal fields both convert through NUM, so they compare as
                // numbers.
                switch (valueType)
                {
                    case IntManFieldTypeEnum.eString:
                        result = _vbScriptValRetriever.STR(value);
                        break;
                    case IntManFieldTypeEnum.eLongInt:
                        result = _vbScriptValRetriever.NUM(value);
                        break;
                    case IntManFieldTypeEnum.eDecimal:
                        result = _vbScriptValRetriever.NUM(value);
                        break;
                    case IntManFieldTypeEnum.eDate:
                        result = _vbScriptValRetriever.DATE(value);
                        break;
                    case IntManFieldTypeEnum.eBoolean:
                        result = _vbScriptValRetriever.BOOL(value);
                        break;
                    // Any type not listed, for example binary, throws here and is caught below, so
                    // callers only see FormatException.
                    default:
                        throw new InvalidOperationException();
                }
                return result;
            }
            catch (Exception)
            {
                // The field type is turned into its resource display text for the message.
                string fieldType = Pelrobex.Resources.ResourceEnumConverter.ConvertToString(valueType);
                throw new FormatException(string.Format(FunctionsRsrc.ARG_CONVERSION_ERROR, argName, functionName, fieldType));
            }
        }

        /// <summary>
        /// Turns a script argument into an operator; null or empty means equality. Numeric input is
        /// cast to the enum, text is matched case-insensitively against symbols and short names.
        /// </summary>
        private AggregateTestOperator GetOperator(object operation, string functionName)
        {
            // Missing operation defaults to Eq, so passing only a test field and test value tests
            // equality.
            if (_runtimeSupport.ISNULL(operation) || _runtimeSupport.ISEMPTY(operation))
                return AggregateTestOperator.Eq;

            try
            {
                // Numbers and numeric strings take this path, so "3" means Lt; the cast is not
                // range-checked.
                if (_runtimeSupport.ISNUMERIC(operation))
                {
                    // A failing conversion here becomes InvalidProcedureCallOrArgumentException
                    // naming the function and the raw operation.
                    return (AggregateTestOperator)Convert.ToInt32(_vbScriptValRetriever.NUM(operation));
                }
            }
            catch (Exception)
            {
                throw new InvalidProcedureCallOrArgumentException(string.Format(FunctionsRsrc.AGGREGATE_INVALID_OPERATION, functionName, operation));
            }


            // Lower-cased with the invariant culture so "GTE" and "gte" match the same case.
            string operandStr = _vbScriptValRetriever.STR(operation).ToLowerInvariant();

            // Both symbol and name forms are accepted: "<>" and "neq" both give Neq.
            switch (operandStr)
            {
                case "=":
                    return AggregateTestOperator.Eq;
                case "eq":
                    return AggregateTestOperator.Eq;
                case "<>":
                    return AggregateTestOperator.Neq;
                case "neq":
                    return AggregateTestOperator.Neq;
                case ">":
                    return AggregateTestOperator.Gt;
                case "gt":
                    return AggregateTestOperator.Gt;
                case ">=":
                    return AggregateTestOperator.Gte;
                case "gte":
                    return AggregateTestOperator.Gte;
                case "<":
                    return AggregateTestOperator.Lt;
                case "lt":
                    return AggregateTestOperator.Lt;
                case "<=":
                    return AggregateTestOperator.Lte;
                case "lte":
                    return AggregateTestOperator.Lte;
                // Any other text, for example "!=", throws with the function name and the
                // operation in the message.
                default:
                    throw new InvalidProcedureCallOrArgumentException(string.Format(FunctionsRsrc.AGGREGATE_INVALID_OPERATION, functionName, operation));
            }
        }

        #endregion
        #endregion
        
        #region Field Functions

        /// <summary>
        /// True when the field has no value set on the current transaction; a null fieldId becomes
        /// an empty name.
        /// </summary>
        public object IsFieldNull(object fieldId)
        {
            return !Transaction.IsFieldSet(ConvertToString(fieldId));
        }

        public object SetFieldNull(object fieldId)
        {
            Transaction.SetFieldNull(ConvertToString(fieldId));
            return string.Empty;
        }

        /// <summary>
        /// Returns null when the field is not defined on the transaction instead of throwing.
        /// </summary>
        public object GetValue(object fieldId)
        {
            return GetTransactionValue(Transaction, fieldId);
        }

        /// <summary>
        /// Null when there is no next record, so scripts get null on the last record.
        /// </summary>
        public object NextRecord(object fieldId)
        {
            return GetTransactionValue(Transaction.NextTransaction, fieldId);
        }

        public object PreviousRecord(object fieldId)
        {
            return GetTransactionValue(Transaction.PreviousTransaction, fieldId);
        }

        /// <summary>
        /// Shared by GetValue, NextRecord and PreviousRecord: null transaction or unknown field
        /// gives null.
        /// </summary>
        private object GetTransactionValue(Transaction tran, object fieldId)
        {
            string fieldId_ = ConvertToString(fieldId);

            // HasField checks the field exists on the transaction, which differs from IsFieldSet
            // used elsewhere to test for a value.
            if (tran != null && tran.HasField(fieldId_))
                return tran.GetValue(fieldId_);
            return null;
        }

        /// <summary>
        /// Reads a field from the nearest ancestor transaction whose id equals transactionId, after
        /// checking the id is a record of this transform and that the current record is nested
        /// under it.
        /// </summary>
        public object GetParent(object fieldId, object transactionId)
        {
            string transactionId_ = _vbScriptValRetriever.STR(transactionId, string.Empty);
            TransformDefinition definition = Transaction.Definition.TransformDefinition;
            // An unknown record id throws ArgumentException with that id.
            ExceptionExtensions.Check<ArgumentException>(definition.HasRecord(transactionId_), FunctionsRsrc.GET_PARENT_INVALID_TRANSACTION, transactionId_);
            // The second check uses IsRecordNestedSibling of the named record against the current
            // transaction id, with both ids in the message on failure.
            ExceptionExtensions.Check<ArgumentException>(definition[transactionId_].IsRecordNestedSibling(Transaction.TransactionId), FunctionsRsrc.GET_PARENT_NOT_PARENT, Transaction.TransactionId, transactionId_);

            string fieldId_ = _vbScriptValRetriever.STR(fieldId, string.Empty);

            // We walk up from parent to parent until we find the one we're after (or we don't and return empty string).
            Transaction t = Transaction.ParentTransaction;
            // The do-while reads t before testing it, so it relies on the current transaction
            // having a parent once the checks above pass.
            do
            {
                if (t.TransactionId == transactionId_)
                    return t.GetValue(fieldId_);

                t = t.ParentTransaction;
            } while (t != null);
            
            // No ancestor with that id gives an empty string.
            return string.Empty;
        }

        #endregion

        #region Misc Functions

        /// <summary>
        /// Stores a value under a key made from one or more key parts; an existing key is
        /// overwritten.
        /// </summary>
        public object RegisterValue(object keyVals, object value)
        {
            string key = GenerateRegisteredValueKey(keyVals);

            // Replacing an entry keeps one value per key, so the latest registration wins.
            if (_registeredValues.ContainsKey(key))
                _registeredValues[key] = value;
            else
                _registeredValues.Add(key, value);

            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string for an unknown key, so a missing key and a stored empty string
        /// look the same.
        /// </summary>
        public object GetRegisteredValue(object keyVals)
        {
            string key = GenerateRegisteredValueKey(keyVals);
            if (_registeredValues.ContainsKey(key))
                return _registeredValues[key];
            return string.Empty;
        }

        /// <summary>
        /// Joins the key parts with the two-character separator "/\"; parts "A" and "B" give
        /// "A/\B", while a single value "A" is wrapped and gives "A".
        /// </summary>
        private string GenerateRegisteredValueKey(object keyVals)
        {
            return string.Join("/\\", ArrayUtils.ConvertToString(ConvertObjectToArray(keyVals)));
        }

        /// <summary>
        /// Lookup by where values using the lookup's own connection.
        /// </summary>
        public object Lookup(object lookupId, object returnFields, object whereVals, object mustReturn, object customError = null)
        {
            return LookupPrivate(lookupId, returnFields, whereVals, null, mustReturn, null, customError);
        }

        /// <summary>
        /// Same as Lookup but passes a connection context through to the lookup reader.
        /// </summary>
        public object LookupDB(object lookupId, object returnFields, object whereVals, object mustReturn, object dbContext, object customError = null)
        {
            return LookupPrivate(lookupId, returnFields, whereVals, null, mustReturn, dbContext, customError);
        }

        /// <summary>
        /// Uses a literal where clause in place of where values; the clause text is passed straight
        /// to the lookup.
        /// </summary>
        public object LookupWhere(object lookupId, object returnFields, object whereClause, object mustReturn, object dbContext = null, object customError = null)
        {
            return LookupPrivate(lookupId, returnFields, null, whereClause, mustReturn, dbContext, customError);
        }

        /// <summary>
        /// Converts script arguments, gets the lookup reader by id and returns a scalar for one
        /// return field or an array for several. whereOverride and whereVals are exclusive: a
        /// non-null override sends null where values.
        /// </summary>
        private object LookupPrivate(object lookupId, object returnFields, object whereVals, object whereOverride, object mustReturn, object connectionContext, object customError)
        {
            object[] returnFlds = ConvertObjectToArray(returnFields);
            // A non-null whereOverride suppresses the where values entirely, which is how
            // LookupWhere differs from Lookup.
            object[] valsToLookup = whereOverride == null ? ConvertObjectToArray(whereVals) : null;
            string whereOverrideStr = whereOverride != null ? _vbScriptValRetriever.STR(whereOverride, string.Empty) : null;
            // A null connection context is wrapped into a one-element array holding null rather
            // than passed as null.
            object[] connContext = ConvertObjectToArray(connectionContext);
            // mustReturn is converted to bool and passed to the lookup, which decides what an
            // empty result means.
            bool mustReturnValue = _vbScriptValRetriever.BOOL(mustReturn, string.Empty);

            // The reader is obtained before the try, so an unknown lookup id fails without the
            // custom error text.
            ILookup lookup = _lookupFactory.Value.GetLookupReader(_vbScriptValRetriever.STR(lookupId, string.Empty));

            try
            {
                object[] result = lookup.Lookup(ArrayUtils.ConvertToString(returnFlds), valsToLookup, whereOverrideStr, mustReturnValue, connContext);

                return ReturnValueFromLookup(returnFlds, result);
            }
            catch (Exception)
            {
                // With customError given, any failure becomes a LookupException carrying only that
                // text; otherwise the original exception is rethrown unchanged.
                if (customError != null) throw new LookupException(_vbScriptValRetriever.STR(customError, string.Empty));
                
                throw;
            }
        }

        /// <summary>
        /// Shapes lookup output for scripts: no values gives an empty string, one requested field
        /// gives the single value, otherwise the whole array.
        /// </summary>
        private object ReturnValueFromLookup(object[] returnFlds, object[] returnVals)
        {
            if (returnVals.Length == 0)
                return string.Empty;
            if (returnFlds.Length == 1)
                return returnVals[0];

            return returnVals;
        }

        /// <summary>
        /// Runs the named web service lookup synchronously with the where values as strings, an
        /// optional return path and the current transform id.
        /// </summary>
        public object WebserviceLookup(object lookupId, object whereVals, object mustReturn, object returnPath = null)
        {
            object[] whereValues = ConvertObjectToArray(whereVals);
            string lookupIdStr = _vbScriptValRetriever.STR(lookupId);
            bool mustReturnBool = _vbScriptValRetriever.BOOL(mustReturn);
            string returnPathStr = _vbScriptValRetriever.STR(returnPath);
            // RunSync blocks the calling thread until the async lookup finishes, because script
            // calls are synchronous.
            return AsyncHelpers.RunSync<object>(async () =>
            {
                object result = (await _webserviceLookupFactory.Value.Get(lookupIdStr, _httpConnection)).Lookup(ArrayUtils.ConvertToString(whereValues).ToList(), returnPathStr, _transformId);

                // With mustReturn true a null result throws LookupException; otherwise null is
                // returned to the script.
                if (mustReturnBool)
                    ExceptionExtensions.Check<LookupException>(result != null, "No results were returned by the lookup.");
                return result;
            });
        }

        /// <summary>
        /// Passes all arguments as strings to the custom connector lookup together with the
        /// transaction field, then shapes the result like the table lookups.
        /// </summary>
        public object CustomLookup(object systemId, object select, object from, object where, object value, object mustReturn)
        {
            string systemId_ = _vbScriptValRetriever.STR(systemId);
            string[] select_ = ArrayUtils.ConvertToString(ConvertObjectToArray(select));
            string from_ = _vbScriptValRetriever.STR(from);
            string where_ = _vbScriptValRetriever.STR(where);
            string value_ = _vbScriptValRetriever.STR(value);
            bool mustReturn_ = _vbScriptValRetriever.BOOL(mustReturn);

            // Uses _transaction directly, so no null check is made on the current transaction
            // here.
            string[] selectResult = _customConnectorLookup.LookupInterop(systemId_, select_, from_, where_, value_, mustReturn_, _transaction);
            return ReturnValueFromLookup(select_, selectResult);
        }

        /// <summary>
        /// Parameters shift meaning by count. With mustReturn given, the call is (lookupId,
        /// returnFields, keyNames, whereVals, mustReturn); without it, it is (lookupId,
        /// returnFields, whereVals, mustReturn) and no key names are sent.
        /// </summary>
        public object TieredLookup(object lookupId, object returnFields, object keyNamesWhereVals, object whereValsMustReturn, object mustReturn = null)
        {
            // Example: TieredLookup("L", "F", "K", "V", True) sends key "K", value "V" and
            // must-return true; TieredLookup("L", "F", "V", True) sends no keys, value "V" and
            // must-return true.
            bool valueForKey = mustReturn != null;
            string lookupIdStr = _vbScriptValRetriever.STR(lookupId);
            object[] returnFlds = ConvertObjectToArray(returnFields);
            // Key names are only read in the five-argument form; the four-argument form sends an
            // empty key array.
            string[] keyNameStrs = valueForKey ? ArrayUtils.ConvertToString(ConvertObjectToArray(keyNamesWhereVals)) : new string[0];
            // The where values come from whichever argument holds them in the chosen form.
            object[] whereValues = ConvertObjectToArray(valueForKey ? whereValsMustReturn : keyNamesWhereVals);
            bool mustReturnValue = _vbScriptValRetriever.BOOL(valueForKey ? mustReturn : whereValsMustReturn, string.Empty);

            // The tiered lookup's returned value goes back to the script unchanged, without the
            // scalar-or-array shaping of the table lookups.
            return AsyncHelpers.RunSync(async () => await _tieredLookup.Value.Lookup(lookupIdStr, ArrayUtils.ConvertToString(returnFlds), keyNameStrs, whereValues, mustReturnValue));
        }

        // Truely extensible approach (CountryTableLookup) where user can specify an ISO table and field .. and GetCountryName/GetFuzzyCountryName are specific implementations of looking up this table's name using fuzzy lookups
        private const string FUNCTION_ISO_COUNTRY_LOOKUP_ID = "XFSD_ISO_COUNTRY_ID";
        /// <summary>
        /// Table and column names below are used to build the country lookup's where clauses and
        /// return columns.
        /// </summary>
        private const string ISOCOUNTRY_TABLE = "ISOCOUNTRY";
        private const string ISOCOUNTRY_TABLE_FLD_ISO2 = "ISO2";
        private const string ISOCOUNTRY_TABLE_FLD_ISO3 = "ISO3";
        private const string ISOCOUNTRY_TABLE_FLD_NUM_CODE = "NUMBER_CODE";
        private const string ISOCOUNTRY_TABLE_FLD_PHONE_PFX = "PHONE_PFX";
        private const string ISOCOUNTRY_TABLE_FLD_IANA_TLD = "IANA_TLD";
        private const string ISOCOUNTRY_TABLE_FLD_CURRENCY = "CURRENCY";
        private const string ISOCOUNTRY_TABLE_FLD_ISEU = "ISEU";
        private const string ISOCOUNTRY_TABLE_FLD_NAME_SFX = "NAME";
        private const string ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX = "DEMONYM";
        private const string ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX = "SYNONYMS";
        private const string LOCALE_STR_ENGLISH = "ENG";         // ISO 639-3, all LOCALE_STR_* constants MUST be consistent with both imeMap.xml createTable.txt ISO country table sfx

        private const string LOCALE_STR_FRENCH = "FRA";          // ISO 639-3
        private const string LOCALE_STR_GERMAN = "DEU";          // ISO 639-3
        private const string LOCALE_STR_CHINESE = "ZHO";         // ISO 639-3
        private const string LOCALE_STR_PORTUGEUSE = "POR";      // ISO 639-3
        private const string LOCALE_STR_SPANISH = "SPA";         // ISO 639-3
        private const string LOCALE_STR_ARABIC = "ARA";          // ISO 639-3
        private const string LOCALE_STR_RUSSIAN = "RUS";         // ISO 639-3
        private const string LOCALE_STR_JAPANESE = "JPN";        // ISO 639-3

        /// <summary>
        /// Looks up the country name column for a code and replaces any LookupException, including
        /// an invalid code or an empty result, with one message naming the ISO value.
        /// </summary>
        public object CountryNameLookup(object ISOValue, object returnLanguage)
        {
            try
            {
                return CountryTableLookup(ISOValue, returnLanguage, ISOCOUNTRY_TABLE_FLD_NAME_SFX);
            }
            catch (LookupException) // Check for Empty results (Any other errors are thrown)
            {
                // Other exception types are not caught and pass through unchanged.
                throw new LookupException(string.Format(FunctionsRsrc.COUNTRY_NAME_NO_RESULTS, ISOValue));
            }
        }

        /// <summary>
        /// Returns one column of the country table for a numeric, two-letter or three-letter
        /// country code. Example: "DE" with language "FRA" and field "NAME" selects FRA_NAME where
        /// ISO2 = N'DE'.
        /// </summary>
        public object CountryTableLookup(object ISOValue, object returnLanguage, object rtnField)
        {
            string language = _vbScriptValRetriever.STR(returnLanguage, string.Empty);
            string field = _vbScriptValRetriever.STR(rtnField, string.Empty);
            string isoValue = _vbScriptValRetriever.STR(ISOValue, string.Empty);
            ILookup lookup = InitCountryLookup(language, field, false);

            // for Name,Demonyms,Synonyms: create column-names from field+language - the base table is in English and has database view with translations
            if (field == ISOCOUNTRY_TABLE_FLD_NAME_SFX || field == ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX ||
                field == ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX)
            {
                field = language + "_" + field;
            }

            string whereFeild = null;

            int dummy;
            // Numeric text is tested first, so a three-digit numeric code such as "276" matches on
            // NUMBER_CODE, not ISO3.
            if (Int32.TryParse(isoValue, out dummy)) // checks for a number
            {
                whereFeild = ISOCOUNTRY_TABLE_FLD_NUM_CODE;
            }
            else if (isoValue.Length == 2)
            {
                // Any other two-character value is treated as an ISO2 code and three characters as
                // ISO3.
                whereFeild = ISOCOUNTRY_TABLE_FLD_ISO2;
            }
            else if (isoValue.Length == 3)
            {
                whereFeild = ISOCOUNTRY_TABLE_FLD_ISO3;
            }
            else
            {
                throw new LookupException(String.Format(FunctionsRsrc.COUNTRY_NAME_INVALID_ISO_CODE, isoValue));
            }
            // Single quotes are doubled before the value is embedded in the N'...' literal, so O'X
            // becomes N'O''X'.
            whereFeild = whereFeild + " = N'" + isoValue.Replace("'", "''") + "'";
            string[] returnFields = new string[] { field };
            // mustReturn is always true here, so an empty result is left to the lookup to raise.
            object[] lookUp = lookup.Lookup(returnFields, null, whereFeild, true, null);
            object[] returnFlds = returnFields;
            // A single return field means a single value comes back rather than an array.
            return ReturnValueFromLookup(returnFlds, lookUp);

        }

        /// <summary>
        /// Finds a country by exact name or by a substring of its synonyms in the given language
        /// and returns one column; mustReturnValue decides whether no match is an error.
        /// </summary>
        public object FuzzyCountryNameLookup(object lookupValue, object returnlanguage, object returnField, object mustReturnValue)
        {
            string lookupValue_ = _vbScriptValRetriever.STR(lookupValue, string.Empty);
            string language = _vbScriptValRetriever.STR(returnlanguage, string.Empty);
            string field = _vbScriptValRetriever.STR(returnField, string.Empty);
            bool mustReturnValue_ = _vbScriptValRetriever.BOOL(mustReturnValue, string.Empty);

            ILookup lookup = InitCountryLookup(language, field, true);

            // Only NAME and SYNONYMS are prefixed with the language here; other fields are used as
            // given.
            if (field == ISOCOUNTRY_TABLE_FLD_NAME_SFX || field == ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX)
            {
                field = language + "_" + field;
            }

            // Quotes are doubled once and the same escaped text is used in both the equality and
            // the LIKE pattern.
            string escapedValue = (lookupValue_ ?? string.Empty).Replace("'", "''");
            // Example: language "ENG" and value "Britain" give ENG_NAME = N'Britain' OR
            // ENG_SYNONYMS like N'%Britain%'.
            string where = language + "_NAME = N'" + escapedValue + "' OR " + language + "_SYNONYMS like N'%" + escapedValue + "%'";
            string[] returnFields = new string[] { field };
            // The caller's must-return flag is passed through, unlike CountryTableLookup which
            // always passes true.
            object[] lookUp = lookup.Lookup(returnFields, null, where, mustReturnValue_, null);
            object[] returnFlds = returnFields;
            return ReturnValueFromLookup(returnFlds, lookUp);
        }

        /// <summary>
        /// Builds the country ExternalLookup on first call and validates the language and field on
        /// every call, throwing LookupException for values outside the constants.
        /// </summary>
        private ILookup InitCountryLookup(string language, string field, bool returnFirst)
        {
            // The lookup is created lazily once per instance; later calls reuse it whatever
            // language or field they ask for.
            if (_isoCountryLookup == null)
            {
                var dbUtilities = new PelrobexDatabaseUtilities(_configurationServices.ConfigurationProvider);
                // Selects the top row from the country table with caching on; callers supply the
                // where clause at lookup time, so SqlWhere stays empty.
                var lookupDto = new LookupDto
                {
                    Id = FUNCTION_ISO_COUNTRY_LOOKUP_ID,
                    SqlSelect = "top 1 *",
                    SqlFrom = ISOCOUNTRY_TABLE,
                    SqlWhere = string.Empty,
                    CacheLookup = true,
                    IsInternal = false,
                    UseSafeLookup = false,
                    ConnectionString = dbUtilities.ConnectionStringODBC()
                };

                _isoCountryLookup = new ExternalLookup(lookupDto, _managedDatabaseConnectionFactory);
            }
            // The language must be one of the nine three-letter codes above; comparison is exact,
            // so "eng" is rejected.
            ExceptionExtensions.Check<LookupException>(language == LOCALE_STR_ENGLISH ||
                         language == LOCALE_STR_FRENCH ||
                         language == LOCALE_STR_ARABIC ||
                         language == LOCALE_STR_CHINESE ||
                         language == LOCALE_STR_GERMAN ||
                         language == LOCALE_STR_JAPANESE ||
                         language == LOCALE_STR_PORTUGEUSE ||
                         language == LOCALE_STR_RUSSIAN ||
                         language == LOCALE_STR_SPANISH,
                        String.Format(FunctionsRsrc.COUNTRY_NAME_INVALID_RTN_LANG, language));

            // The field must be one of the known column names or suffixes; it is checked before
            // any language prefix is applied by the callers.
            ExceptionExtensions.Check<LookupException>(field == ISOCOUNTRY_TABLE_FLD_CURRENCY ||
                         field == ISOCOUNTRY_TABLE_FLD_ISEU ||
                         field == ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX ||
                         field == ISOCOUNTRY_TABLE_FLD_DEMONYM_SFX ||
                         field == ISOCOUNTRY_TABLE_FLD_IANA_TLD ||
                         field == ISOCOUNTRY_TABLE_FLD_ISO2 ||
                         field == ISOCOUNTRY_TABLE_FLD_ISO3 ||
                         field == ISOCOUNTRY_TABLE_FLD_NAME_SFX ||
                         field == ISOCOUNTRY_TABLE_FLD_NUM_CODE ||
                         field == ISOCOUNTRY_TABLE_FLD_PHONE_PFX ||
                         field == ISOCOUNTRY_TABLE_FLD_SYNONYM_SFX,
                        String.Format(FunctionsRsrc.COUNTRY_NAME_INVALID_RTN_FLD, field));

            // The same cached instance is handed back to every caller.
            return _isoCountryLookup;
        }

        #endregion

        #region Counter Functions

        /// <summary>
        /// Returns the next value of the named counter, blocking on both the async counter
        /// retrieval and the sequence call.
        /// </summary>
        public object GetCounterSequence(object ctrId)
        {
            string counterId = _vbScriptValRetriever.STR(ctrId);

            // The counter is fetched for the current transaction, so the Transaction getter throws
            // first when none is set.
            return AsyncHelpers.RunSync(async () => await (await _counterFactory.Value.GetCounter(counterId, Transaction)).GetNextSequence(false));
        }

        #endregion

        #region Log Functions

        /// <summary>
        /// Writes an error entry with the given code and message to the audit log; null code or
        /// message become empty strings.
        /// </summary>
        public void WriteToLog(object code, object message)
        {
            // The transform id uses _transaction with a null-conditional, so logging works without
            // a transaction, while the AuditController getter still throws when no controller is
            // set.
            AuditController.WriteAuditLog(new Pelrobex.Log.Model.ErrorEntry
            {
                TransformId = _transaction?.Definition.TransformDefinition.TransformId,
                ResultCode = code == null ? string.Empty : _vbScriptValRetriever.STR(code, string.Empty),
                ErrorReason = message == null ? string.Empty : _vbScriptValRetriever.STR(message, string.Empty)
            });
        }

        #endregion

        #region Chilkat Functions

        /// <summary>
        /// Both truePart and falsePart are already evaluated by the caller before this runs; only
        /// the choice of which to return depends on the expression.
        /// </summary>
        public object IIf(object expression, object truePart, object falsePart)
        {
            // A non-boolean expression is converted by BOOL, with the resource text passed as its
            // second argument.
            return _vbScriptValRetriever.BOOL(expression, FunctionsRsrc.IIF_EXPRESSION_NOT_BOOLEAN) ? truePart : falsePart;
        }

        /// <summary>
        /// Creates the COM global object by ProgID, reads a licence constant from a class loaded
        /// through objectLoaderProvider and calls UnlockBundle on it, passing the integer result to
        /// ChilkatErrorHandler.
        /// </summary>
        public object InitialiseChilkat(ObjectLoaderProvider objectLoaderProvider)
        {
            try
            {
                // GetTypeFromProgID returns null when the ProgID is not registered, which the next
                // line turns into a UtilException.
                Type comType = Type.GetTypeFromProgID("Chilkat_9_5_0.Global");
                ExceptionExtensions.Check<UtilException>(comType != null, FunctionsRsrc.CHILKAT_COM_CANNOT_LOAD);
                object chilkatInstance = Activator.CreateInstance(comType);

#pragma warning disable CS0618 // yes this is obsolete, suppress CS0618 here until the entire typing model is sorted (should be the least of our worries if this is still here)
                // The constants class is loaded by name and only its Type is used, to reach the
                // static field below.
                Type chilkatConstantsType = objectLoaderProvider.LoadObject("Pelrobex.Utils", "Pelrobex.Utils.ChikatConst").GetType();
#pragma warning restore

                // GetRawConstantValue reads the literal value of a const field, so the field must
                // be a public static constant.
                object chilkatKey = chilkatConstantsType.GetField("LIC_KEY", BindingFlags.Static | BindingFlags.Public).GetRawConstantValue();

                // InvokeMember calls UnlockBundle late-bound on the COM object, and its return
                // value is cast to int for the handler.
                ChilkatErrorHandler.HandleChilkatResult((int)comType.InvokeMember("UnlockBundle", BindingFlags.InvokeMethod, null, chilkatInstance, new object[] { chilkatKey }), comType);
            }
            catch(Exception ex) when (!(ex is UtilException))
            {
                // Exceptions other than UtilException are unwrapped one level, so the inner
                // exception of a TargetInvocationException from InvokeMember is thrown when there
                // is one.
                throw ex?.InnerException ?? ex;
            }

            return string.Empty;
        }

        #endregion

        #region General Functions
        /// <summary>
        /// Returns true when the expression holds; otherwise records and throws a
        /// ValidationException whose Source is the error code and whose message is the given text.
        /// </summary>
        public bool Check(object expression, object errCode, object message)
        {
            bool result = _vbScriptValRetriever.BOOL(expression);

            if (result == true)
                return result;

            // The exception is stored on the Exception property before it is thrown, so it can
            // still be read after the script stops.
            Exception = new ValidationException(_vbScriptValRetriever.STR(message)) { Source = _vbScriptValRetriever.STR(errCode) };

            throw Exception;
        }
        #endregion

        #region File System Functions

        /// <summary>
        /// Directory part of a path; on failure the exception message text is returned in place of
        /// the path.
        /// </summary>
        public object FilePath(object file)
        {
            try
            {
                return _fileSystem.Path.GetDirectoryName(_vbScriptValRetriever.STR(file, string.Empty));
            }
            catch (Exception ex)
            {
                // Scripts cannot tell this message from a real directory name by type; both are
                // strings.
                return ex.Message;
            }
        }

        /// <summary>
        /// File name part of a path, with the same return-the-message behaviour on failure.
        /// </summary>
        public object FileName(object file)
        {
            try
            {
                return _fileSystem.Path.GetFileName(_vbScriptValRetriever.STR(file, string.Empty));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Combines a directory and a file name through the file system abstraction; failures
        /// return the exception message.
        /// </summary>
        public object BuildPath(object path, object file)
        {
            try
            {
                return _fileSystem.Path.Combine(_vbScriptValRetriever.STR(path, string.Empty), _vbScriptValRetriever.STR(file, string.Empty));
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Any failure while checking, for example an invalid path, reports false rather than
        /// throwing.
        /// </summary>
        public object FileExists(object file)
        {
            try
            {
                return _fileSystem.File.Exists(_vbScriptValRetriever.STR(file, string.Empty));
            }
            catch (Exception)
            {
                // Errors collapse to false, the same answer as a missing file.
                return false;
            }
        }

        /// <summary>
        /// Reads the whole file as UTF-8 text. On failure it rethrows only when throwOnError
        /// converts to true; otherwise it returns an empty string.
        /// </summary>
        public object ReadTextFile(object file, object throwOnError)
        {
            try
            {
                return _fileSystem.File.ReadAllText(_vbScriptValRetriever.STR(file, string.Empty), Encoding.UTF8);
            }
            catch (Exception)
            {
                // throwOnError is converted only after a failure, so a non-boolean flag only
                // matters when the read fails.
                if (_vbScriptValRetriever.BOOL(throwOnError, string.Format(FunctionsRsrc.ARG_CONVERSION_ERROR, "throwOnError", "ReadTextFile", "Boolean")))
                    throw;

                return string.Empty;
            }
        }

        /// <summary>
        /// Writes the content as text through the file system abstraction with no error handling;
        /// failures reach the script.
        /// </summary>
        public object WriteTextFile(object file, object content)
        {
            _fileSystem.File.WriteAllText(_vbScriptValRetriever.STR(file, string.Empty), _vbScriptValRetriever.STR(content, string.Empty));
            return string.Empty;
        }

        /// <summary>
        /// Writes the binary value of a field on the current transaction to a file; nothing is
        /// written when the field has no value.
        /// </summary>
        public object WriteBinaryValue(object file, object fieldId)
        {
            // Checks the backing field directly with the same exception the Transaction getter
            // would throw.
            ExceptionExtensions.Check<NullTransactionException>(_transaction != null, FunctionsRsrc.NULL_TRANSACTION_EXCEPTION);

            string fieldName = _vbScriptValRetriever.STR(fieldId, string.Empty);
            string filePath = _vbScriptValRetriever.STR(file, string.Empty);

            // An unset field leaves any existing file untouched and still returns an empty string.
            if (_transaction.IsFieldSet(fieldName))
                _fileSystem.File.WriteAllBytes(filePath, _transaction.GetBinaryValue(fieldName));

            return string.Empty;
        }

        #endregion

        #region Web Functions

        /// <summary>
        /// Fetches text from a URL through the shared HTTP connection using UTF-8 and the optional
        /// accept type, tagged with the current transform id.
        /// </summary>
        public object WebserviceGetText(object url, object webserviceId, object acceptType = null)
        {
            try
            {
                string url_ = _vbScriptValRetriever.STR(url, string.Empty);
                string webserviceId_ = _vbScriptValRetriever.STR(webserviceId, string.Empty);
                string acceptType_ = _vbScriptValRetriever.STR(acceptType, string.Empty);
                // acceptType_ is passed in two argument positions of Get, and the response's Value
                // is returned.
                return _httpConnection.Get(url_, webserviceId_, Encoding.UTF8.WebName, acceptType_, acceptType_, (Dictionary<string, string>)null, _transformId).Value;
            }
            catch (Exception ex)
            {
                // Any failure becomes WebserviceGetException whose message holds the function name
                // and the original message.
                throw new WebserviceGetException(string.Format(FunctionsRsrc.WS_GET_FUN_ERR, "WebserviceGetText", ex.Message));
            }
        }

        /// <summary>
        /// Binary counterpart of WebserviceGetText; the response Value is returned as it comes from
        /// the connection.
        /// </summary>
        public object WebserviceGetBinary(object url, object webserviceId)
        {
            try
            {
                string url_ = _vbScriptValRetriever.STR(url, string.Empty);
                string webserviceId_ = _vbScriptValRetriever.STR(webserviceId, string.Empty);
                return _httpConnection.Get(url_, webserviceId_, (Dictionary<string, string>)null, _transformId).Value;
            }
            catch (Exception ex)
            {
                throw new WebserviceGetException(string.Format(FunctionsRsrc.WS_GET_FUN_ERR, "WebserviceGetBinary", ex.Message));
            }
        }

        #endregion

        #region Base64 Functions

        /// <summary>
        /// UTF text is encoded by StringUtils; an empty or null input returns an empty string.
        /// </summary>
        public object Base64EncodeText(object s)
        {
            string plainText = _vbScriptValRetriever.STR(s, string.Empty);
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            return StringUtils.Base64Encode(plainText);
        }

        /// <summary>
        /// Decodes base64 text back to a string; empty input returns empty, and decoding errors are
        /// not caught here.
        /// </summary>
        public object Base64DecodeText(object s)
        {
            string plainText = _vbScriptValRetriever.STR(s, string.Empty);
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            return StringUtils.Base64Decode(plainText);
        }

        /// <summary>
        /// Encodes a byte array to base64; null gives an empty string.
        /// </summary>
        public object Base64EncodeBinary(object b)
        {
            if (b == null)
                return string.Empty;

            // Any value that is not a byte array throws ArgumentException, so strings must go
            // through Base64EncodeText instead.
            ExceptionExtensions.Check<ArgumentException>(b is byte[], FunctionsRsrc.CONVERSION_ERROR, "Base64EncodeBinary", "b", "byteArray");
            return Convert.ToBase64String((byte[])b);
        }

        /// <summary>
        /// Reads a whole file and encodes it to base64. Read errors either return an empty string
        /// or throw Base64EncodeException, depending on throwOnError.
        /// </summary>
        public string Base64EncodeFile(object file, object throwOnError = null)
        {
            string file_ = _vbScriptValRetriever.STR(file, string.Empty);
            string throw_ = string.Format(FunctionsRsrc.ARG_CONVERSION_ERROR, "throwOnError", "Base64EncodeFile", "Boolean");
            bool throwOnError_ = _vbScriptValRetriever.BOOL(throwOnError, throw_);

            // The empty-name check sits outside the try, so an empty file name always throws
            // ArgumentException even when throwOnError is false.
            ExceptionExtensions.Check<ArgumentException>(!string.IsNullOrEmpty(file_), FunctionsRsrc.BASE_64_FUN_ENCODE_FILE_EMPTY, "file", "Base64EncodeFile");

            try
            {
                return Convert.ToBase64String(_fileSystem.File.ReadAllBytes(file_));
            }
            catch (Exception ex)
            {
                // A null throwOnError is converted by BOOL like any other value before the choice
                // is made here.
                if (!throwOnError_)
                    return string.Empty;

                throw new Base64EncodeException(string.Format(FunctionsRsrc.BASE_64_FUN_ENCODE_FILE_ERR, file, ex.Message));
            }
        }

        #endregion

        #region JSON Functions

        /// <summary>
        /// Parses JSON and returns the value of the property a JSON path selects; empty JSON, an
        /// empty path or no matching property return an empty string.
        /// </summary>
        public object ValueFromJPath(object json, object jPath)
        {
            string jsonStr = _vbScriptValRetriever.STR(json, string.Empty);
            string jPathStr = _vbScriptValRetriever.STR(jPath, string.Empty);

            // Both inputs are checked before parsing, so empty JSON never reaches the parser.
            if (string.IsNullOrEmpty(jsonStr) || string.IsNullOrEmpty(jPathStr))
                return string.Empty;

            JProperty property = GetPropertyFromJSON(jsonStr, jPathStr);

            if (property != null)
                return JSONHelper.ValueFromProperty(property, true);

            return string.Empty;
        }

        /// <summary>
        /// Parses the text and resolves the path to a token, casting it to JProperty.
        /// </summary>
        private static JProperty GetPropertyFromJSON(string jsonStr, string jPathStr)
        {
            try
            {
                // Only JSON parse errors are translated below; a root that is not an object or
                // array, or a path that selects something other than a property, makes a cast
                // throw InvalidCastException.
                return (JProperty)JSONParser.GetToken((JContainer)JToken.Parse(jsonStr), jPathStr);
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                // The resource message receives a newline and the parser's message as its
                // arguments.
                throw new InvalidJSONException(string.Format(FunctionsRsrc.VALUE_FROM_JPATH_PARSE_ERR, Environment.NewLine, ex.Message));
            }
        }

        #endregion

        #region Non Quiet Functions

        /// <summary>
        /// String concatenation calls ToString on the value, so a number 5 becomes "5" and null
        /// becomes an empty string.
        /// </summary>
        private string ConvertToString(object str)
        {
            if (str == null)
                return string.Empty;
            return "" + str;
        }

        /// <summary>
        /// Lets scripts pass either a single value or an array: a scalar is wrapped into a
        /// one-element array.
        /// </summary>
        private object[] ConvertObjectToArray(object vals)
        {
            // A string[] converts by array covariance, but a value-type array such as int[] makes
            // the cast throw InvalidCastException.
            return vals is Array ? (object[])vals : new object[] { vals };
        }

        /// <summary>
        /// Day of month under the current thread culture's calendar, used by LastDayInMonth.
        /// </summary>
        private static int Day(DateTime dateSerial)
        {
            return CurrentCalendar.GetDayOfMonth(dateSerial);
        }

        /// <summary>
        /// Builds a date from year, month and day under the current culture's calendar, letting
        /// months and days outside their normal ranges roll over by adding them to 1 January.
        /// </summary>
        private static DateTime DateSerial(int Year, int Month, int Day)
        {
            Calendar currentCalendar = InlineFunctions.CurrentCalendar;
            // A negative year counts back from the current year: -1 means last year.
            if (Year < 0)
            {
                Year = currentCalendar.GetYear(DateTime.Today) + Year;
            }
            else if (Year < 100)
            {
                // A two-digit year is expanded by the calendar's ToFourDigitYear, so the century
                // comes from the calendar's two-digit year setting.
                Year = currentCalendar.ToFourDigitYear(Year);
            }
            // Fast path only for plain Gregorian dates with a day of 1 to 28, which exist in every
            // month; anything else, including day 0, uses calendar arithmetic below.
            if (currentCalendar is GregorianCalendar && Month >= 1 && Month <= 12 && Day >= 1 && Day <= 28)
            {
                return new DateTime(Year, Month, Day);
            }
            // Slow path: start at 1 January, add Month - 1 months, then Day - 1 days. For year
            // 2023, month 3, day 0 that is 1 January, then 1 March, then 28 February.
            DateTime time;
            try
            {
                time = currentCalendar.ToDateTime(Year, 1, 1, 0, 0, 0, 0);
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                time = currentCalendar.AddMonths(time, Month - 1);
            }
            catch (Exception e)
            {
                throw e;
            }
            try
            {
                time = currentCalendar.AddDays(time, Day - 1);
            }
            catch (Exception e)
            {
                throw e;
            }
            return time;
        }

        /// <summary>
        /// Read on each use, so a culture change on the thread is seen by later date calls.
        /// </summary>
        private static Calendar CurrentCalendar
        {
            get
            {
                return System.Threading.Thread.CurrentThread.CurrentCulture.Calendar;
            }
        }

        #endregion
    }
}

using System;
using System.Collections.Specialized;
using System.Linq;
using Pelrobex.JobDefinition;
using System.Collections.Generic;
using Pelrobex.Resources;
using System.Runtime.Serialization;
using Pelrobex.Utils.Services;
using Pelrobex.Utils;

namespace Pelrobex.Data.Transform
{
	/// <summary>
	/// Class creates a list of statements and selects records from a factory transaction set
	/// to provide input values to the statement. Statements are intended to replace values from
	/// a record or records and input to place holders within the statement(s).
	/// </summary>
    public class TransformTaskListGenerator
	{
		#region Internal member variables

		/// <summary>
		/// A transaction context
		/// </summary>
		private readonly TransactionContext _context;

		/// <summary>
		/// A list of custom replacements
		/// </summary>
		private readonly List<TransformTaskFieldReplacement> _customFieldReplacements;

		/// <summary>
		/// Whether there are custom replacements
		/// </summary>
		private readonly bool _hasCustomReplacements;

		/// <summary>
		/// The cache of statement token and transaction selector information 
		/// </summary>
		private readonly OrderedDictionary _cache = new OrderedDictionary();

		/// <summary>
		/// The default replacement
		/// </summary>
		private readonly string _defaultReplacement = GlobalResources.GLOB_STR_ZERO;

		/// <summary>
		/// Admin version of a transform definition
		/// </summary>
		private readonly TransformDefinition _tfmDef;

		/// <summary>
		/// A factory to use to create the transaction selector
		/// </summary>
		private readonly TransactionFactory _transactionFactory;

		/// <summary>
		/// A callback function to use to request field values
		/// </summary>
		private readonly FieldTranslationCallback _valueCallback;

		/// <summary>
		/// Whether to maintain statement order at point of generation
		/// </summary>
		private readonly bool _maintainOrder;

		/// <summary>
		/// A list version of the cache
		/// </summary>
		private readonly List<TransformTaskListModelItem> _orderedCache = new List<TransformTaskListModelItem>();

		/// <summary>
		/// Generators for items that require spare records placed before or after the main
		/// group of statements.
		/// </summary>
		private readonly List<TransformTaskListGenerator> _orderedGeneratorItems = new List<TransformTaskListGenerator>();
		#endregion

		#region Constructors and destructor

		/// <summary>
		/// Initialisation constructor - used internally for ordered generation
		/// </summary>
		/// <param name="transactionFactory">The factory to use</param>
		/// <param name="orderedList">The list of ordered statements to use</param>
		/// <param name="customFieldReplacements">The list of custom replacements to use</param>
		/// <param name="defaultReplacement">The default replacement to use</param>
		internal TransformTaskListGenerator(TransactionFactory transactionFactory , List<TransformTaskListModelItem> orderedList ,
		                                    List<TransformTaskFieldReplacement> customFieldReplacements, string defaultReplacement) 
        {
			_transactionFactory = transactionFactory;
			// Reads the definition through the factory, so a null factory throws here.
			_tfmDef = _transactionFactory.TransformDefinition;
			_defaultReplacement = defaultReplacement;

			if (customFieldReplacements != null)
			{
				_customFieldReplacements = customFieldReplacements;
				_hasCustomReplacements = true;
			}

			// Items already hold their tokens, so they are added to the cache as given without
			// re-tokenizing.
			orderedList.ForEach(item => {
				AddCacheItemToCache(item);
			});
        }

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		public TransformTaskListGenerator(List<string> statements, TransactionFactory transactionFactory)
			: this(statements, false, transactionFactory)
		{
		}

		/// <summary>
		/// Initialisation constructor for task lists that must maintain the order of statements after generation - 
		/// it may result in less efficient processing as work items may need to be split into more items
		/// to maintain the statements in the same order as they were given
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="maintainOrder">Whether to maintain statement order at generation time</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		public TransformTaskListGenerator(List<string> statements, bool maintainOrder, TransactionFactory transactionFactory)
		{
			_maintainOrder = maintainOrder;
			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;

			foreach (string statement in statements) {
				CacheStatement(statement, string.Empty , false);
			}

			// Must run after every statement is cached, since it groups the whole ordered list at
			// once.
			if (_maintainOrder)
				CheckStatementOrderCreateGenerators();
		}

		/// <summary>
		/// Initialisation constructor that includes custom replacements
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="customReplacements">Custom replacements</param>
		public TransformTaskListGenerator	(List<string> statements, TransactionFactory transactionFactory ,
											List<TransformTaskFieldReplacement> customReplacements)
		{
			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;

			if (customReplacements != null)
			{
				_customFieldReplacements = customReplacements;
				_hasCustomReplacements = true;
			}

			foreach (string statement in statements) {
				CacheStatement(statement, string.Empty , false);
			}
		}

		/// <summary>
		/// Initialisation constructor for task lists that must maintain the order of statements after generation - 
		/// it may result in less efficient processing as work items may need to be split into more items
		/// to maintain the statements in the same order as they were given
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="maintainOrder">Whether to maintain statement order at generation time</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="customReplacements">Custom replacements</param>
		public TransformTaskListGenerator	(List<string> statements, bool maintainOrder, TransactionFactory transactionFactory ,
											 List<TransformTaskFieldReplacement> customReplacements)
		{
			_maintainOrder = maintainOrder;
			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;

			if (customReplacements != null)
			{
				_customFieldReplacements = customReplacements;
				_hasCustomReplacements = true;
			}

			foreach (string statement in statements) {
				CacheStatement(statement, string.Empty , false);
			}

			if (_maintainOrder)
				CheckStatementOrderCreateGenerators();
		}

		/// <summary>
		/// Initialisation constructor that includes a default replacement
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="defaultReplacement">The string to use if no value is available</param>
		public TransformTaskListGenerator(List<string> statements, TransactionFactory transactionFactory, string defaultReplacement)
			: this(statements, transactionFactory)
		{
			// Runs after the chained constructor has already tokenized, so it only affects values
			// produced later.
			_defaultReplacement = defaultReplacement;
		}

		/// <summary>
		/// Initialisation constructor for task lists that must maintain the order of statements after generation - 
		/// it may result in less efficient processing as work items may need to be split into more items
		/// to maintain the statements in the same order as they were given
		/// </summary>
		/// <param name="statements">A list of statements</param>
		/// <param name="maintainOrder">Whether to maintain statement order at generation time</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="defaultReplacement">The string to use if no value is available</param>
		public TransformTaskListGenerator(List<string> statements, bool maintainOrder, TransactionFactory transactionFactory, string defaultReplacement)
			: this(statements, maintainOrder, transactionFactory)
		{
			_defaultReplacement = defaultReplacement;
		}

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory)
		{
			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;
			CacheStatement(statement , string.Empty , false);
		}

		/// <summary>
		/// Initialisation constructor that includes a default replacement
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="defaultReplacement">The string to use if no value is available</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory, string defaultReplacement):this(statement , transactionFactory)
		{
			_defaultReplacement = defaultReplacement;
		}

		/// <summary>
		/// Initialisation constructor with custom replacements
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="customFieldReplacements">Custom replacements</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory ,
										  List<TransformTaskFieldReplacement> customFieldReplacements) 
		{
			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;

			if (customFieldReplacements != null)
			{
				_customFieldReplacements = customFieldReplacements;
				_hasCustomReplacements = true;
			}

			CacheStatement(statement, string.Empty , false);
		}

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="transactionContext">A context to use for modifying the parent</param>
		public TransformTaskListGenerator   (string statement, TransactionFactory transactionFactory ,
											 TransactionContext transactionContext):this(statement , transactionFactory)
		{
			// Check part document
			transactionContext.CheckContextPartDocument(transactionFactory.Data);

			_context = transactionContext;
		}

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values or null</param>
		/// <param name="transaction">A transaction to use to replace values</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory, Transaction transaction)
		{
			// Always work out the id of the record for subsequent searches
			var transactionContext = new TransactionContext(transaction.Data);
			transactionContext.CheckContextPartDocument(transactionFactory.Data);
			_context = transactionContext;

			_transactionFactory = transactionFactory;
			_tfmDef = _transactionFactory.TransformDefinition;
			// Missing values become empty strings rather than the default zero replacement.
			_defaultReplacement = string.Empty;
			// Field tokens are validated against the transaction's record, so an unknown field
			// throws.
			CacheStatement(statement, transaction.TransactionId , true);
		}

		/// <summary>
		/// Initialisation constructor with custom replacements
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values or null</param>
		/// <param name="transaction">A transaction to use to replace values</param>
		/// <param name="customFieldReplacements">Custom replacements</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory, Transaction transaction ,
										  List<TransformTaskFieldReplacement> customFieldReplacements)
			: this(statement, transactionFactory, transaction, customFieldReplacements, null)
		{
		}

		/// <summary>
		/// Initialisation constructor with custom replacements
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values or null</param>
		/// <param name="transaction">A transaction to use to replace values</param>
		/// <param name="customFieldReplacements">Custom replacements</param>
		/// <param name="fieldCallback">A callback to use before each field replacement</param>
		public TransformTaskListGenerator(string statement, TransactionFactory transactionFactory , Transaction transaction ,
		                                  List<TransformTaskFieldReplacement> customFieldReplacements , FieldTranslationCallback fieldCallback)
		{
			string transId = string.Empty;

			_valueCallback = fieldCallback;

			// Always work out the id of the record for subsequent searches
			if (transaction != null) 
			{
				// Always work out the id of the record for subsequent searches
				var transactionContext = new TransactionContext(transaction.Data);
				transactionContext.CheckContextPartDocument(transactionFactory.Data);
				_context = transactionContext;

				transId = transaction.TransactionId;
			}

			// Factory may be null here; the definition then stays null and field validation is
			// skipped.
			if (transactionFactory != null)
			{
				_transactionFactory = transactionFactory;
				_tfmDef = _transactionFactory.TransformDefinition;
			}

			_defaultReplacement = string.Empty;

			if (customFieldReplacements != null)
			{
				_customFieldReplacements = customFieldReplacements;
				_hasCustomReplacements = true;
			}

			CacheStatement(statement, transId , true);
		}

		/// <summary>
		/// Initialisation constructor that includes a default replacement
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transactionFactory">A factory of transactions to use to replace values</param>
		/// <param name="transactionContext">A context to use for modifying the parent</param>
		/// <param name="defaultReplacement">The string to use if no value is available</param>
		public TransformTaskListGenerator   (string statement, TransactionFactory transactionFactory,
						  					 TransactionContext transactionContext, string defaultReplacement)
			: this(statement, transactionFactory, transactionContext)
		{
			_defaultReplacement = defaultReplacement;
		}

		/// <summary>
		/// Initialisation constructor with field value callback
		/// </summary>
		/// <param name="statement">A statement</param>
		/// <param name="transaction">A transaction to use to replace values</param>
		/// <param name="fieldValueCallback">A function to call to update a field value before replacement</param>
		public TransformTaskListGenerator(string statement, Transaction transaction, FieldTranslationCallback fieldValueCallback)
			: this(statement, new TransactionFactory(transaction.Definition.TransformDefinition, transaction.Data.OwnerDocument), transaction)
		{
			_valueCallback = fieldValueCallback;
		}

		/// <summary>
		/// For internal use only - generates a statement when pulling data from a node
		/// </summary>
		/// <param name="statement">The statement to parse</param>
		/// <param name="recDef">The record definition to use</param>
		/// <param name="fieldCallback">A function to call to update a field value before replacement</param>
		internal TransformTaskListGenerator(string statement, TransformRecordDefinition recDef, FieldTranslationCallback fieldCallback)
		{
			_valueCallback = fieldCallback;
			_defaultReplacement = string.Empty;
			_tfmDef = recDef.TransformDefinition;
			// No factory is set, so only non-iterating statements can be produced by this
			// generator.
			CacheStatement(statement, recDef.RecordId , true);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// function will produce the value processed results from a statement and factory of transactions.
        /// Statement place holders identify field names in the current tfm transforms in addition to 
        /// storing the record information for that tfm to ensure correct record is reference when 
        /// substitution occurs.
		/// </summary>
		/// <returns>A list of results</returns>
		public List<string> GenerateResultList()
		{
			return GenerateResultList(false);
		}

		/// <summary>
		/// Generates a single statement from a transaction, checking only a single item in the cache exists. This is
		/// used for tasks that must be applied to every line in the source file that only require the current line's
		/// source data - for performance considerations this method doesn't go through all the complications of the other
		/// generation methods.
		/// </summary>
		/// <param name="transaction">The transaction to use to process the next statement</param>
		/// <returns>The replacement</returns>
		public string GenerateSingleStatement(Transaction transaction)
		{
			var result = new List<string>();
			var replacement = new List<List<string>>();

			ExceptionExtensions.Check<TransformTaskListGeneratorException>(_cache.Count == 1, TransformDataRsrc.TRAN_TASK_LIST_GEN_SNG_CANNOT_TFM_MULTI);

			// Only the first cache list is used; the check above guarantees there is a single
			// record id key.
			foreach (TransformTaskListModelItem cacheItem in _cache.Values.Cast<List<TransformTaskListModelItem>>().First()) {  
				replacement.Clear();
				GenerateValueListWithTransaction(replacement , cacheItem.Tokens , transaction , false);
				replacement.ForEach(li => { result.Add(PerformSubstitution(cacheItem.Statement, cacheItem.Tokens, li));});
			}

			// Assumes at least one substitution was produced; an empty result list throws here.
			return result[0];
		}

		/// <summary>
		/// Transforms the input string by replacing field values with the data in the transaction. 
		/// </summary>
		/// <param name="statement">The statement to process</param>
		/// <param name="transaction">The transaction with the values to replace.</param>
		/// <returns>The transformed statement.</returns>
		public static string TransformString(string statement, Transaction transaction)
		{
			var factory = new TransactionFactory(transaction.Definition.TransformDefinition , transaction.Data.OwnerDocument);
			TransformTaskListGenerator stringBuilder = new TransformTaskListGenerator(statement , factory , transaction);
			
			return stringBuilder.GenerateResultList()[0];
		}

		/// <summary>
		/// Transforms the input string by replacing field values with custom replacements and the data in the
		/// transaction. This method allows field replacements to be specified independently of a transaction.
		/// </summary>
		/// <param name="statement">The statement to process</param>
		/// <param name="transaction">The transaction with the values to replace.</param>
		/// <param name="customFieldReplacements">Custom replacements</param>
		/// <returns>The transformed statement.</returns>
		public static string TransformString(string statement, Transaction transaction,
											  List<TransformTaskFieldReplacement> customFieldReplacements)
		{
			TransactionFactory factory = transaction != null ? new TransactionFactory(transaction.Definition.TransformDefinition , transaction.Data.OwnerDocument) : null;  
			// Every custom replacement is bound to this transaction's record id, or to the empty
			// id when no transaction is given, so tokens look them up by that id.
			customFieldReplacements.ForEach(i => { i.RecordId = transaction != null ? transaction.TransactionId : string.Empty ; });
			
			TransformTaskListGenerator stringBuilder = new TransformTaskListGenerator(statement , factory , transaction , customFieldReplacements);
			
			return stringBuilder.GenerateResultList()[0];
		}

		/// <summary>
		/// Transforms the input string by replacing field values with data in the record node provided
		/// </summary>
		/// <param name="statement">The statement to process</param>
		/// <param name="recDef">The record definitition to use</param>
		/// <param name="fieldValueCallback">A function to call to update a field value before replacement</param>
		/// <returns>The transformed statement.</returns>
		public static string TransformString(string statement, TransformRecordDefinition recDef, FieldTranslationCallback fieldValueCallback)
		{
			var stringBuilder = new TransformTaskListGenerator(statement, recDef, fieldValueCallback);
			
			return stringBuilder.GenerateResultList()[0];
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Generates a value list for a Select many results - allows unique result list generation
		/// </summary>
		/// <returns>A list of transform values</returns>
		private List<string> GenerateResultList(bool returnUnique)
		{
			List<string> result = new List<string>();

			if (_maintainOrder)
				_orderedGeneratorItems.ForEach(i => { result.AddRange(i.GenerateResultList(returnUnique));});

			else
			{
				// For each statement in the list, perform a full set cross iteration		
				foreach (object cacheItemList in _cache.Values) {  

					foreach (TransformTaskListModelItem cacheItem in (List<TransformTaskListModelItem>)cacheItemList) {  
						TransformString(result , cacheItem  , returnUnique);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Generates a list of strings relative to a transaction context
		/// </summary>
		/// <param name="recordId">The record id as parsed from the task config</param>
		/// <param name="context">The transaction context that determines where the task will run</param>
		/// <returns>A list of transform values</returns>
		public List<string> GenerateContextResultSet(string recordId , TransactionContext context)
		{
			List<string> result = new List<string>();

			if (_maintainOrder)
				_orderedGeneratorItems.ForEach(item => { result.AddRange(item.GenerateContextResultSet(recordId , context));});

			else
			{
				// Initialise a transaction selector
				TransactionSelector transactionSelector = InitialiseTransactionSelector(recordId , context);

				if (_cache.Count > 0)
				{
					AddFirstNonTransactionBasedStatements(result);
					PerformTransform(result , transactionSelector , true);
				}
			}

			return result;
		}

		/// <summary>
		/// Adds the statements that don't require iteration over transactions and that appear
		/// before the first statement that does
		/// </summary>
		/// <param name="result">A list of strings to add to</param>
		private void AddFirstNonTransactionBasedStatements(List<string> result)
		{
			foreach (List<TransformTaskListModelItem> cacheList in _cache.Values)
			{
				// Leading groups are emitted verbatim until the first group whose first statement
				// iterates; later non-iterating groups are left to the trailing and preceding
				// checks.
				if (cacheList[0].RequiresIteration)
					break;

				foreach (TransformTaskListModelItem cacheItem in cacheList)
					result.Add(cacheItem.Statement);
			}
		}

		/// <summary>
		/// For internal use only - Generates a list of statements to execute based upon a transaction selector
		/// </summary>
		/// <param name="result">A list of statements to append to</param>
		/// <param name="transactionSelector">The transaction selector to use to look for record statements</param>
		/// <param name="processRowsAboveContext">Whether to process rows above context</param> 
		private void PerformTransform(List<string> result, TransactionSelector transactionSelector , bool processRowsAboveContext)
		{
			bool foundNonRecordBasedStatements = false;
			bool performedMatchingStatements = false;

			// Only read through records if there are any available!
			if (!transactionSelector.EOF)
			{
                while (transactionSelector.Read())
				{
					Transaction t = transactionSelector.Item;

					// See if there are any transforms matching this record type
					if (_cache.Contains(t.TransactionId)) {
						// The non-record statements just before this record's group are added
						// once, on the first matching record only.
						if (!foundNonRecordBasedStatements)
						{
							CheckAddNonRecordBasedStatement(t.TransactionId , result);
							foundNonRecordBasedStatements = true;
						}

						if (processRowsAboveContext)
						{
							// Parent-level statements are emitted once, before the first matching
							// record's own statements.
							CheckAddRecordsAboveContext(transactionSelector, t.TransactionId, result);
							processRowsAboveContext = false;
						}

						((List<TransformTaskListModelItem> )_cache[t.TransactionId]).ForEach(i => {result.AddRange(PerformTransformInner(t , i));});

						// Add any non record based statements after the processing at the end of the list
						CheckAddNonRecordBasedTrailingStatement(result);
						performedMatchingStatements = true;
					}

					// If the first record read did not match, parent-level statements are still
					// processed once for it.
					if (processRowsAboveContext)
					{
						CheckAddRecordsAboveContext(transactionSelector, t.TransactionId, result);
						CheckAddNonRecordBasedTrailingStatement(result);
						processRowsAboveContext = false;
					}

					// Move to child records now
					for (int i=0 ; i<transactionSelector.ChildRecords ; i++)
					{
						if (transactionSelector.MoveChild(i))
							PerformTransform(result , transactionSelector, processRowsAboveContext);
					}

					if (!performedMatchingStatements && transactionSelector.ChildRecords == 0)
						performedMatchingStatements = true;
				}
			}

			// Restores the selector to the caller's level after a child walk.
			if (transactionSelector.HasParent)
				transactionSelector.MoveParent();
		}

		/// <summary>
		/// Performs required operations when a record is required before
		/// any other transform statements
		/// </summary>
		/// <param name="recordId">The id of the record with the differing transaction statement</param>
		/// <param name="result">A list of strings to add to</param>
		private void CheckAddNonRecordBasedStatement(string recordId, List<string> result)
		{
			int count = 0;
			string previousKey = null;

			foreach (string cachekey in _cache.Keys)
			{
				// Non-record statements are added only when the empty key sits directly before
				// this record id in cache order.
				if (previousKey != null && previousKey == string.Empty &&
					cachekey == recordId)
				{
					foreach (TransformTaskListModelItem cacheItem in ((List<TransformTaskListModelItem> )_cache[string.Empty]))
						result.Add(cacheItem.Statement);

					break;
				}

				previousKey = cachekey;
				count++;
			}
		}

		/// <summary>
		/// Adds any non record based where a record is cached after the performed operations.
		/// </summary>
		/// <param name="result">A list of strings to add to</param>
		private void CheckAddNonRecordBasedTrailingStatement(List<string> result)
		{
			// Ignore operation if there is only a single cached item
			if (_cache.Count == 1)
				return;

			// Integer indexing of OrderedDictionary takes the most recently inserted record id
			// group.
			var arr = ((List<TransformTaskListModelItem> )_cache[_cache.Count-1]);
			var cacheItem = arr[0];

			if (cacheItem.RecordId == string.Empty) {
				
				foreach (var item in arr)
					result.Add(item.Statement);
			}			
		}

		/// <summary>
		/// Checks for cached statements that need modifying
		/// at record levels above the level refered to by the
		/// statement's tokens.
		/// </summary>
		/// <param name="transactionSelector">The transaction selector currently in context</param>
		/// <param name="recordId">The id of the record with the differing transaction statement</param>
		/// <param name="result">A list of strings to add to</param>
		private void CheckAddRecordsAboveContext(TransactionSelector transactionSelector , string recordId , List<string> result)
		{
			bool parentFound = false;
			System.Collections.Generic.Stack<string> traceStack = new System.Collections.Generic.Stack<string>();

			try
			{
				foreach (string statementRecId in _cache.Keys)
				{
					TransformRecordDefinition matchingRecDef = _tfmDef.RecordDefById(statementRecId);

					if (matchingRecDef != null && matchingRecDef.IsRecordNestedSibling(recordId))
					{
						if (!parentFound)
						{
							// Climbs from the current record until the statement's record is
							// reached, pushing each passed id so the walk can be undone.
							while (!parentFound && transactionSelector.HasParent)
							{
								if (traceStack.Count == 0)
									traceStack.Push(recordId);

								transactionSelector.MoveParent();
								string parentRecordId = transactionSelector.Item.TransactionId;

								parentFound = parentRecordId == statementRecId;

								// Exit loop now we have found record
								if (parentFound)
									break;

								traceStack.Push(parentRecordId);
							}

							// Parent not found...
							if (!parentFound)
								throw new TransformTaskListGeneratorException(string.Format(TransformDataRsrc.TRAN_TASK_LIST_GEN_INVALID_PARSE_PATH, statementRecId, recordId));
						}

						// Retrace forwards from parent back to record
						else
						{
							bool rootFound = false;

							while (traceStack.Count != 0)
							{
								transactionSelector.MoveChild(traceStack.Pop());

								// Bail out when we reach the first transaction in the list
								if (transactionSelector.Item.TransactionId == statementRecId)
								{
									rootFound = true;
									break;
								}
							}

							// Parent not found...
							if (!rootFound)
								throw new TransformTaskListGeneratorException(string.Format(TransformDataRsrc.TRAN_TASK_LIST_GEN_INVALID_PARSE_PATH, statementRecId, recordId));
						}
	
						((List<TransformTaskListModelItem> )_cache[statementRecId]).ForEach(i => {result.AddRange(PerformTransformInner(transactionSelector.Item , i));});
					}
				}
			}
			finally
			{
				// Moves back down along the recorded path so the caller's selector position is
				// restored even when an exception is thrown.
				while (traceStack.Count != 0)
					transactionSelector.MoveChild(traceStack.Pop());
			}
		}

		/// <summary>
		/// Performs the transform on the statement using the transaction provided
		/// </summary>
		/// <param name="transaction">A transaction with field values to update the statement /  custom replacements</param>
		/// <param name="cacheItem">A cache item with value place holder parsing information</param>
		/// <returns>Statement with place holders replaced, or the original statement if no replacement info was found</returns>
		private List<string> PerformTransformInner(Transaction transaction , TransformTaskListModelItem cacheItem)
		{
			List<string> sourceStatementArray = new List<string>();

			// Add statements to results
			if (string.IsNullOrEmpty(cacheItem.RecordId)) {
				sourceStatementArray.Add(cacheItem.Statement);
				return sourceStatementArray;
			}

			List<List<string>> replacement = new List<List<string>>();		
			List<TransformTaskFieldReplacement> tokens = cacheItem.Tokens;

			if (!cacheItem.RequiresIteration) 
				GenerateNoIterationValueList(replacement, tokens);
			else
				GenerateValueListWithTransaction(replacement, tokens, transaction, false);

			// Perform the transform based on the list item
			replacement.ForEach(replaceList =>	{ sourceStatementArray.Add(PerformSubstitution(cacheItem.Statement, tokens, replaceList));});

			return sourceStatementArray;
		}

		/// <summary>
		/// Performs the transform on the statement using the transaction provided
		/// </summary>
		/// <param name="result">The list of results</param>
		/// <param name="cacheItem">A cache item with value place holder parsing information</param>
		/// <param name="returnUnique">whether to return unique rows only</param>
		private void TransformString(List<string> result, TransformTaskListModelItem cacheItem, bool returnUnique)
		{
			TransactionSelector transactionSelector;
			List<List<string>> replacement = new List<List<string>>();
			List<TransformTaskFieldReplacement> tokens = cacheItem.Tokens;

			// Statement is not record specific
			if (tokens.Count > 0)
			{
				string itemRecordId = tokens[0].RecordId;

				if (!cacheItem.RequiresIteration)
					GenerateNoIterationValueList(replacement, tokens);

				//
				// Now enumerate through the valid records for this statement and
				// replace field ids in the statement with the corresponding ones
				// in the current record...
				//
				else
				{
					transactionSelector = InitialiseTransactionSelector(itemRecordId, _context);

					// No records at this level. Substitute field names with blank replacement string... (0 by default)
					if (transactionSelector.Count == 0)
						GenerateValueListZeroRecordCount(replacement, tokens);

					//
					// Consider all cases - this will do a good job of substituting unique versions of the string if required.
					//
					else
					{
						while (transactionSelector.Read())
							GenerateValueListWithTransaction(replacement, tokens, transactionSelector.Item, true);
					}
				}

				// Add replaced statements to the result list
				foreach (List<string> tokenReplacements in replacement)
				{
					string stringResult = PerformSubstitution(cacheItem.Statement, tokens, tokenReplacements);

					// Add statement to results
					if (!returnUnique || (returnUnique && !result.Contains(stringResult)))
						result.Add(stringResult);
				}

			}
			else
				result.Add(cacheItem.Statement);
		}

		/// <summary>
		/// Performs the final statement substitutions upon a source statement based
		/// on placeholder replacements and field values
		/// </summary>
		/// <param name="statement">The source statement</param>
		/// <param name="tokens">The tokens that correspond to the statement</param>
		/// <param name="tokenReplacements">The replacements to use for the matching tokens</param>
		/// <returns>The reaplced statement</returns>
		private string PerformSubstitution(string statement, List<TransformTaskFieldReplacement> tokens, List<string> tokenReplacements)
		{
			string statementResult = statement;

			// Perform the replacement of tokens with field value or blank / 0 if not found - iterate by statement not RecordTransformHelper
			int offset = 0;

			for (int i = 0; i < tokens.Count; i++)
			{
				TransformTaskFieldReplacement fieldReplacement = tokens[i];
				string replacementString = tokenReplacements[i];

				// Perform actual replacement
				statementResult = statementResult.Substring(0, fieldReplacement.ReplacementStart + offset)
								  + replacementString
								  + statementResult.Substring(fieldReplacement.ReplacementEnd + offset);
				// Offset grows by replacement length minus token length; it can go negative when
				// values are shorter than their placeholders.
				offset += (replacementString.Length - (fieldReplacement.ReplacementEnd - fieldReplacement.ReplacementStart));
			}

			return statementResult;
		}

		/// <summary>
		/// Generates a list of value placeholder replacements using transaction data
		/// </summary>
		/// <param name="result">A statement to place the replacement list into</param>
		/// <param name="tokens">The field tokens (place holders) to replace</param>
		/// <param name="transaction">The transaction containing the replacement data</param>
		/// <param name="returnUnique">Whether to only return unique transactions</param>
		private void GenerateValueListWithTransaction(
			List<List<string>> result,
			List<TransformTaskFieldReplacement> tokens,
			Transaction transaction,
			bool returnUnique
			)
		{
			var replacementFields = new List<string>();
			var replacementStatements = new List<string>();
			string statementKey = string.Empty;

			foreach (TransformTaskFieldReplacement token in tokens)
			{
				if (token.HasField)
				{
					// Unset fields give an empty string before the callback can change them.
					string fieldValue = transaction.IsFieldSet(token.FieldId) ? transaction.GetValue(token.FieldId).ToString() : string.Empty;

					// Make sure the field value is in fact set
					if (_valueCallback != null)
						fieldValue = _valueCallback(token.FieldId, transaction.GetType(token.FieldId), fieldValue);

					replacementFields.Add(fieldValue);

					if (returnUnique)
						statementKey += (fieldValue + "\\/");
				}
				else if (token.IsCustomReplacement)
					replacementFields.Add(token.Value.ToString());

				else
					replacementFields.Add(_defaultReplacement);
			}

			// replacementStatements is local and starts empty, so this check never rejects a row
			// within one call.
			if (!returnUnique || (returnUnique && !replacementStatements.Contains(statementKey))) {
				replacementStatements.Add(statementKey);
				result.Add(replacementFields);
			}

		}

		/// <summary>
		/// Generates a list of value placeholder replacments for a zero record count result set
		/// </summary>
		/// <param name="result">The result to update</param>
		/// <param name="tokens">The place holders required to be parsed</param>
		private void GenerateValueListZeroRecordCount(List<List<string>> result , List<TransformTaskFieldReplacement> tokens)
		{
			List<string> replacementFields = new List<string>();
			bool addToList = false;

			foreach (TransformTaskFieldReplacement token in tokens)
			{
				if (token.HasField)
				{
					replacementFields.Add(string.Empty);
				}

				else if (token.IsCustomReplacement)
				{
					addToList = true;
					replacementFields.Add(token.Value.ToString());
				}

				else
				{
					addToList = true;
					replacementFields.Add(_defaultReplacement);
				}
			}

			if (addToList)
				result.Add(replacementFields);
		}

		/// <summary>
		/// Creates a list of replacement with no iteration - creating a single statement using custom
		/// replacements and default replacements, bypassing the requirement for field values
		/// in the transaction.
		/// </summary>
		/// <param name="result">The statement results to update</param>
		/// <param name="tokens">The place holders required to be parsed</param>
		private void GenerateNoIterationValueList(List<List<string>> result, List<TransformTaskFieldReplacement> tokens)
		{
			List<string> replacementFields = new List<string>();

			foreach (TransformTaskFieldReplacement token in tokens)
			{
				if (token.IsCustomReplacement)
					replacementFields.Add(token.Value.ToString());

				else
					replacementFields.Add(_defaultReplacement);
			}

			result.Add(replacementFields);
		}

		/// <summary>
		/// Parses a statement clause to determine field ids to replace with a user selectable prefix (i.e. the %[Cust.ID] characters that represent the field)
		/// Evaluate [Data.CUSTOMER.ACCNT] [Data.CUSTOMER*.ACCNT])
		/// </summary>
		/// <param name="clause">The source statement to parse</param>
		/// <param name="impliedRecordId">The record id that must be used for the field if the field only contains a field name</param>
		/// <returns>A list of replacements with placeholders for updating</returns>
		private List<TransformTaskFieldReplacement> TokenizeClause(string clause , string impliedRecordId)
		{
			List<TransformTaskFieldReplacement> result = new List<TransformTaskFieldReplacement>();

			int testPos = clause.IndexOf('%');
			int endPos = 0;
			string replace = string.Empty;

			while (testPos > -1) 
			{
				// Reads the character after '%', so a statement ending in a lone '%' raises an
				// index exception here.
				bool longFieldName = (clause[testPos + 1] == '[');
				
				// Long style %[Cust.ID]
				if (longFieldName)
				{
					endPos = clause.IndexOf(']' , testPos + 1);
	
					// Check end replacement marker is found
					if  (endPos == -1)
						throw new StringParseException(string.Format(TransformDataRsrc.STRING_PARSE_UNCLOSED_FIELD , testPos + 1 , clause));
				}

				// Short style %Cust.ID
				else
					endPos = clause.IndexOf(' ', testPos + 1);

				// If the rest of the string is a replacement marker get the rest of the string to replace
				if (endPos == -1)
				{
					// A short-form token with no following space runs to the end of the clause.
					replace = clause.Substring(testPos + 1);
					endPos = clause.Length;
				}

				// Get the substring between the given markers
				else if (longFieldName)
					replace = clause.Substring(testPos + 2, endPos - testPos - 2);

				// Get the substring up to the next space
				else
					replace = clause.Substring(testPos + 1, endPos - testPos - 1);
		
				// Identify whether this is a simple field reference or a long form reference
				// with a table prefix
				string recordId = string.Empty;
				string fieldId = string.Empty;
		
				int tablePrefixPos = replace.IndexOf('.');

				TransformTaskFieldReplacement fieldReplacement = null;

				if (this._hasCustomReplacements)
					fieldReplacement = GetTokenCustomReplacement(impliedRecordId, replace);

				// A bare field name takes the implied record id; a matching custom replacement
				// also forces the whole text to be treated as the field id, even if it contains a
				// dot.
				if ((tablePrefixPos == -1 && !string.IsNullOrEmpty(impliedRecordId)) || fieldReplacement != null)
				{
					recordId = impliedRecordId;
					fieldId = replace;
				}
				else
				{		
					// Without an implied record id a bare name cannot be resolved, so a
					// dot-qualified "Record.Field" form is required.
					if (tablePrefixPos == -1)
						throw new StringParseException(string.Format(TransformDataRsrc.STRING_PARSE_ILL_FORMED_2PART_DESCRIPTOR , testPos , clause , Environment.NewLine));

					recordId = replace.Substring(0, tablePrefixPos);
					fieldId = replace.Substring(tablePrefixPos + 1);
				}

				if (this._hasCustomReplacements)
					fieldReplacement = GetTokenCustomReplacement(recordId, fieldId);
				
				else if (_valueCallback != null)
				{
					// With a callback but no transform definition the field type passed is FTNull;
					// the callback receives null as the current value.
					var fldType = (_tfmDef != null) ? _tfmDef[recordId].FieldByName(fieldId).Type : IntManFieldTypeEnum.eString;

					fieldReplacement = new TransformTaskFieldReplacement()
					{
						FieldId = fieldId,
						RecordId = recordId,
						IsCustomReplacement = true,
						Value = _valueCallback(fieldId, fldType, null)
					};
				}

				else
					fieldReplacement = null;

				if (fieldReplacement == null)
					fieldReplacement = new TransformTaskFieldReplacement() { FieldId = fieldId, RecordId = recordId };
				
				// Must create copy to avoid replacing item cached for future transformations...
				else if (fieldReplacement.ReplacementStart != -1 && fieldReplacement.ReplacementEnd != -1)
				{
					fieldReplacement = new TransformTaskFieldReplacement()
					{
						FieldId = fieldReplacement.FieldId,
						IsCustomReplacement = fieldReplacement.IsCustomReplacement,
						RecordId = fieldReplacement.RecordId,
						Value = fieldReplacement.Value
					};					
				}

				// Component for replacement...
				fieldReplacement.IsLongFieldName = longFieldName;
				fieldReplacement.ReplacementStart = testPos;
				fieldReplacement.ReplacementEnd = longFieldName ? endPos + 1 : endPos;

				result.Add(fieldReplacement);
		
				// Now see if there is another field name 
				endPos++;

				if (endPos <= clause.Length)
					testPos = clause.IndexOf('%', endPos);
				else
					testPos = -1;
			}

			return result;
		}

		/// <summary>
		/// Gets a token replacement by looking for either an empty replacement
		/// or one with a matching field and record id.
		/// </summary>
		/// <param name="recordId">The record id to find or the empty string</param>
		/// <param name="fieldId">The field id to find</param>
		/// <returns>The replacement field or null</returns>
		private TransformTaskFieldReplacement GetTokenCustomReplacement(string recordId , string fieldId)
		{
			// Find custom replacement
			foreach (TransformTaskFieldReplacement fieldReplacement in _customFieldReplacements)
				if (fieldReplacement.FieldId == fieldId && fieldReplacement.RecordId == recordId)
					return fieldReplacement;

			return null;
		}

		/// <summary>
		/// Initialise a transaction selector using a transaction context and document based on the recordId
		/// supplied.
		/// </summary>
		/// <param name="context">A context in which to initialise the transaction selector</param>
		/// <param name="recordId">The record id to use</param>
		/// <returns>An initialised transaction selector</returns>
		private TransactionSelector InitialiseTransactionSelector(string recordId , TransactionContext context)
		{
			TransactionSelector transactionSelector = null;

			if (context != null)
				transactionSelector = _transactionFactory.CreateTransactionSelector(context);
			else
				transactionSelector = _transactionFactory.CreateTransactionSelector();

			// An empty record id selects from the top record definition.
			if (string.IsNullOrEmpty(recordId))
				recordId = _tfmDef.TopRecordDefinition.RecordId;

			// Allow raising parent transactions
			transactionSelector.ReturnTransaction = recordId;
			transactionSelector.AllowMoveToUpperParent = true;

			// Add search specification for the incoming record
			transactionSelector.AddSearch(recordId , "*");

			// Now open the transaction selector
			transactionSelector.Open();

			if (!transactionSelector.EOF)
				transactionSelector.MoveFirst();

			return transactionSelector;
		}

		/// <summary>
		/// Caches a statement and its transaction id for faster processing on subsequent statements.
		/// </summary>
		/// <param name="statement">The statement to cache</param>
		/// <param name="impliedRecordId">The record id to use for all field tokens</param>
		/// <param name="validateField">Whether to validate if the field exists on the implied record Id</param>
		private void CacheStatement(string statement, string impliedRecordId , bool validateField)
		{
			// Get the token replacements...
			List<TransformTaskFieldReplacement> fieldReplacements = TokenizeClause(statement , impliedRecordId);
			string recordId = string.Empty;

			// The statement is keyed by the record id of its first token only; later tokens naming
			// other records still share this key.
			if (fieldReplacements.Count > 0)
				recordId = fieldReplacements[0].RecordId;


			TransformTaskListModelItem item = new TransformTaskListModelItem();

			item.RecordId = recordId;
			item.Statement = statement;
			item.Tokens = fieldReplacements;

			//
			// Check all field ids are valid for the record
			// 
			if (!string.IsNullOrEmpty(recordId) && _tfmDef != null)
			{
				TransformRecordDefinition recordDef = _tfmDef.RecordDefById(recordId);

				// Record found
				if (recordDef != null)
				{
					// Iterate over the replacements and check field exists on the specified record id
					foreach (TransformTaskFieldReplacement fieldReplacement in item.Tokens)
					{
						if (!fieldReplacement.IsCustomReplacement)
						{
							// Only when validateField is set does an unknown field throw;
							// otherwise the token keeps HasField false and is filled with the
							// default replacement.
							ExceptionExtensions.Check<TransformTaskListGeneratorException>(!validateField || recordDef.HasField(fieldReplacement.FieldId), string.Format(TransformDataRsrc.TRAN_TASK_LIST_GEN_FLD_INVALID, fieldReplacement.FieldId, fieldReplacement.RecordId));

							// Even if the field is not validated we need to check it exists
							if (recordDef.HasField(fieldReplacement.FieldId))
							{
								fieldReplacement.HasField = true;
								// One real field on the record makes the whole statement iterate
								// over records; statements made only of custom or unknown tokens
								// are produced once.
								item.RequiresIteration = true;
							}
						}
					}
				}
			}

			AddCacheItemToCache(item);

			// Cache item to list
			if (_maintainOrder)
				_orderedCache.Add(item);
		}

		/// <summary>
		/// Performs checking of the statements and record definitions to determine the minimum transaction selection required
		/// maintaining the transaction order from the statement batch
		/// </summary>
		private void CheckStatementOrderCreateGenerators()
		{
			List<TransformTaskListModelItem> currentList = new List<TransformTaskListModelItem>();
			TransformTaskListModelItem previousItem = null;

			_orderedCache.ForEach(item => 
				{
					// Check to see if the last statement should be maintained at the current level and if so create a new transaction generator
					if ((currentList.Count == 1 && !previousItem.RequiresIteration) || 
						(previousItem != null && item.RequiresIteration && previousItem.RequiresIteration && previousItem.RecordId != item.RecordId && !_tfmDef.RecordDefById(previousItem.RecordId).IsRecordNestedSibling(item.RecordId)))
					{
						_orderedGeneratorItems.Add(new TransformTaskListGenerator(_transactionFactory , currentList , _customFieldReplacements , _defaultReplacement));
						currentList.Clear();
					}

					currentList.Add(item);
					previousItem = item;
				});

			// The last group is always flushed, so an empty statement list still yields one
			// sub-generator with an empty cache.
			_orderedGeneratorItems.Add(new TransformTaskListGenerator(_transactionFactory , currentList , _customFieldReplacements , _defaultReplacement));
		}

		/// <summary>
		/// Adds an item to the cache
		/// </summary>
		/// <param name="cacheItem">The item to cache</param>
		private void AddCacheItemToCache(TransformTaskListModelItem cacheItem)
		{
			string recordId = cacheItem.RecordId;

			// Add the item to the cache, if there isn't a cache key for the same transaction
			// data perform the add
			if (!_cache.Contains(recordId))
				_cache.Add(recordId, new List<TransformTaskListModelItem>());

			// Get the cache item and add the item
			List<TransformTaskListModelItem> cacheList = (List<TransformTaskListModelItem>)_cache[recordId];
			cacheList.Add(cacheItem);
		}

		#endregion
    }

	/// <summary>
	/// Exception type class for exceptions generated during processing a node's value using a Queries document and
	/// a non Transform xml document.
	/// </summary>
	[Serializable()]
	public class TransformTaskListGeneratorException : Exception, ISerializable
	{
		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="message">The message to show</param>
		public TransformTaskListGeneratorException (string message):base (message){}

		/// <summary>
		/// Initialisation constructor
		/// </summary>
		/// <param name="message">The message to show</param>
		/// <param name="inner">The exception to bubble</param>
		public TransformTaskListGeneratorException (string message, Exception inner):base (message , inner){}

		/// <summary>
		/// Serialization constructor
		/// </summary>
		/// <param name="info">The serialization info container</param>
		/// <param name="context">The streaming context</param>
		protected TransformTaskListGeneratorException (SerializationInfo info, StreamingContext context ):base (info , context){}
	}

	/// <summary>
	/// Internal class for modelling a cache item
	/// </summary>
	class TransformTaskListModelItem
	{
		/// <summary>
		/// The tokens (field ids and thier positions within the statement within the statement) to replace
		/// </summary>
		public List<TransformTaskFieldReplacement> Tokens { get; set; }

		/// <summary>
		/// The statement the tokens appear in
		/// </summary>
		public string Statement { get;set; }

		/// <summary>
		/// The record id that the statement refers to
		/// </summary>
		public string RecordId { get; set; }

		/// <summary>
		/// Whether the replacement requires iteration over a transactionn selector
		/// </summary>
		public bool RequiresIteration { get; set; }
	}
}

using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Resources;
using System;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Builds a path query that selects return-record nodes. Descendant conditions are nested as
    /// predicates, and ancestor conditions wrap the path.
    /// </summary>
    public class TransactionSelectorStringBuilder
    {
        private readonly Dictionary<string, string> _paths = new Dictionary<string, string>();
        private readonly TransformDefinition _tfmDef;
        private XmlNode _data;
        private string _dataNodeRecordId;
        private string _returnRecordId;
        private int _pageSize;
        private int _currentPosition;

        /// <summary>
        /// Since this is a global XmlDocument, we don't want to take the document. we want to get the record id for the node and build the proper path from the node,
        /// upwards
        /// </summary>
        /// <param name="tfmDef"></param>
        public TransactionSelectorStringBuilder(TransformDefinition tfmDef)
        {
            _tfmDef = tfmDef;
        }

        /// <summary>
        /// The context node fixes the starting record. Generated paths then stop below that record
        /// instead of at DATA.
        /// </summary>
        public TransactionSelectorStringBuilder(TransformDefinition tfmDef, TransactionContext context)
            : this(tfmDef)
        {
            SetDataNode(context.Context);
        }

        /// <summary>
        /// Gets the XPath that describes the transaction selection.
        /// </summary>
        public string XPath
        {
            get
            {
                // ValidateParameters may add a "*" search for the return record, so reading XPath
                // changes _paths.
                ValidateParameters();

                // Check to see if there is just 1 path, based on the requried 'return transaction'. If it is true, we just select the context. It will work where
                //    the context transaction is a child to the return transaction. e.g. context is IMHDR, search is IMDETAIL and IMSEGS...?
                if (_returnRecordId == _dataNodeRecordId && _paths.Count == 1 && _paths.ContainsKey(_dataNodeRecordId))
                {
                    return ".";
                }
                return GenerateConditionString();
            }
        }

        /// <summary>
        /// Gets or sets the record ID of the transaction returned from the search e.g. if the query returns 10 IMSEG transactions, but the return transaction is IMHDR. The transaction iterator will contain 10 IMHDR tranactions!
        /// </summary>
        public string ReturnTransaction
        {
            get
            {
                return _returnRecordId;
            }

            set
            {
                ValidateRecordId(value);
                _returnRecordId = value;
            }
        }
        public int PageSize
        { 
            get { return _pageSize; }
            set { _pageSize = value; }    
        }

        /// <summary>
        /// Paging keeps PageSize between pages. With PageSize 20, the second page covers positions
        /// 21 to 40.
        /// </summary>
        public void NextPage()
        { 
            _currentPosition += _pageSize;
        }

        /// <summary>
        /// Adds a search criteria to the collection of statements that will form the XPath once the XPath property is read.
        /// </summary>
        /// <param name="transactionId"></param>
        /// <param name="query"></param>
        public void AddSearch(string transactionId, string query)
        {
            ValidateRecordId(transactionId);

            // Only one query is kept per record id, and a later AddSearch replaces the earlier one
            // rather than combining with it.
            if (!_paths.ContainsKey(transactionId))
                _paths.Add(transactionId, query);
            else
                _paths[transactionId] = query;
        }

        /// <summary>
        /// Resets the builder back to its original state.
        /// </summary>
        public void Reset()
        {
            // _pageSize and _currentPosition are left as they are, so paging carries over a Reset.
            _returnRecordId = null;
            _dataNodeRecordId = string.Empty;
            _data = null;
            _paths.Clear();
        }

        #region Static Methods

        /// <summary>
        /// Escapes the supplied query value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string EscapeValue(string value)
        {
            return value.Replace("\'", "\'").Replace("\"", "\\\"");
        }

        /// <summary>
        /// De-escapes the supplied query value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string DeEscapeValue(string value)
        {
            return value.Replace("\'", "\'").Replace("\\\"", "\"");
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Simply gets the condition part of the transaction selector string. Returns an empty string if no search criteria has been entered.
        /// </summary>
        private string GenerateConditionString()
        {
            string searchString = string.Empty;
            string conditionString = string.Empty;

            bool hasCondition = false;
            // Conditions on records deeper than the return record become a predicate. Once the
            // walk reaches the return record, the predicate is closed and ancestors are written as
            // path steps.
            bool hasFilter = true;
            if (string.IsNullOrEmpty(_dataNodeRecordId))
            {
                searchString = GlobalResources.XML_XPATH_SEPARATOR + "DATA";
            }

            // Are we building a selection from a datanode, or starting from the top?

            int maxDepth = 0;
            // The walk starts at the deepest record below the return record that has a search, and
            // climbs parent by parent.
            string tranId = GetDeepestDescendent(_returnRecordId, ref maxDepth, 0);

            while (true)
            {

                if (tranId == _returnRecordId)
                {
                    hasFilter = false;
                }

                if (!hasFilter && hasCondition)
                {
                    // Add the filter brackets around the descendant conditions

                    conditionString = "[." + GlobalResources.XML_XPATH_SEPARATOR + conditionString + "]";
                    hasCondition = false;
                }

                // Add a single transaction type search string - note the way the filter is done
                // transaction x condition then transaction y condition etc all the way up the transaction tree,
                // necessary to build correct search. 

                if (_paths.ContainsKey(tranId))
                {
                    string condition = _paths[tranId];
                    if (hasFilter && !hasCondition)
                    {
                        hasCondition = true;
                    }

                    if (conditionString.Length > 0 &&
                        conditionString[0] != '[' && conditionString[0] != '/')
                    {
                        conditionString = GlobalResources.XML_XPATH_SEPARATOR + conditionString;
                    }

                    // Add the query for the current transaction type tran, if there is a pagination required, then the page must be for
                    // the return tran. So concatenate the final tran conditions with the page conditions.

                    conditionString = ((GenerateQueryForTran(tranId, condition) + ((tranId == _returnRecordId) ? GeneratePage() : string.Empty))
                        + conditionString);

                }
                else if (conditionString.Length > 0)
                {
                    // Add a 'nothing' tag, so that we can construct a valid XPath
                    char condTypeExpressionFirstChar = conditionString[0];
                    if (condTypeExpressionFirstChar != '[' && condTypeExpressionFirstChar != '/')
                    {
                        conditionString = GlobalResources.XML_XPATH_SEPARATOR + conditionString;
                    }

                    // An ancestor without a search still needs a step, here with no condition, so
                    // the path stays connected between steps that have conditions.
                    conditionString = _tfmDef[tranId].HashCode + "[@record]" + GlobalResources.XML_XPATH_SEPARATOR + "RECORD" +
                        ((tranId == _returnRecordId) ? GeneratePage() : string.Empty) + conditionString;
                }

                tranId = _tfmDef.RecordDefById(tranId).ParentRecordId;

                // Without a context node the walk goes all the way up to the root record. With a
                // context node it stops at the context's own record id.
                if (!string.IsNullOrEmpty(tranId) && string.IsNullOrEmpty(_dataNodeRecordId))
                {
                    continue;
                }
                if (string.IsNullOrEmpty(_dataNodeRecordId) || (tranId == _dataNodeRecordId))
                {
                    break;
                }
            }

            if (searchString.Length > 0 && conditionString.Length > 0)
            {
                char condExpressionFirstChar = conditionString[0];
                if (condExpressionFirstChar != '[' && condExpressionFirstChar != '/')
                {
                    conditionString = GlobalResources.XML_XPATH_SEPARATOR + conditionString;
                }

            }

            return searchString + conditionString;
        }

        /// <summary>
        /// /Generates an XPath Page Criteria
        /// </summary>
        private string GeneratePage()
        {
            // Page predicates apply only to the return record step. With _currentPosition 0 and
            // PageSize 10 the predicate is [position() > 0 and position() <= 10].
            return (PageSize != 0) ? $"[position() > {_currentPosition} and position() <= {_currentPosition + PageSize}]" : string.Empty;
        }

        /// <summary>
        /// Generates an XPath record criteria from a statement.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="statement"></param>
        /// <returns></returns>
        private string GenerateQueryForTran(string recordId, string statement)
        {
            // Delimiter tokens hold the comparisons and the and/or words are kept as they are.
            // Each token is prepended, so the order of terms ends up reversed.
            StringTokeniser tokeniser = new StringTokeniser("and|or", true);
            tokeniser.ParseString(statement);
            string tranCondition = string.Empty;
            string transactionQuery = _tfmDef[recordId].HashCode + "[@record]" + GlobalResources.XML_XPATH_SEPARATOR + "RECORD";
            StringTokeniserToken booleanOp = null;

            while (tokeniser.MoveNext())
            {
                booleanOp = tokeniser.Current;
                if (booleanOp.TokenType == StringTokeniserTokenType.Statement)
                {
                    tranCondition = GenerateAtomicStatement(recordId, booleanOp.Value) + " " + tranCondition;
                }
                else
                {
                    tranCondition = booleanOp.Value + " " + tranCondition;
                }
            }

            // When no comparison produced text, such as for the default "*" query, the last token
            // is used as the condition.
            if (string.IsNullOrEmpty(tranCondition.Trim()))
            {
                tranCondition = booleanOp.Value;
            }

            if (!string.IsNullOrEmpty(tranCondition))
            {
                transactionQuery +=  "[./" + tranCondition + "]";
            }

            return transactionQuery;
        }

        /// <summary>
        /// Generates an XPath Node Attribute Statement.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="statement"></param>
        /// <returns></returns>
        private string GenerateAtomicStatement(string recordId, string statement)
        {
            string atomicStatement = string.Empty;
            StringTokeniser tokeniser = new StringTokeniser(GlobalResources.STATEMENT_ATOMIC_OP_TOKENS, true);
            tokeniser.ParseString(statement);
            // A statement that splits into fewer than two tokens produces no condition.
            if (tokeniser.Count < 2)
            {
                atomicStatement = string.Empty;
            }
            else
            {
                tokeniser.MoveNext();
                StringTokeniserToken field = tokeniser.Current;
                // Field names in a query are replaced by field hash codes, because stored fields
                // are keyed by hash code.
                string fieldAttrib = _tfmDef[recordId].FieldByName(field.Value).HashCode;

                tokeniser.MoveNext();
                StringTokeniserToken condition = tokeniser.Current;

                tokeniser.MoveNext();
                StringTokeniserToken value = tokeniser.Current;
                atomicStatement += fieldAttrib + "[." + condition.Value + XmlHelper.GenerateConcatForXPath(DeEscapeValue(value.Value), true) + "]";
            }

            return atomicStatement;
        }

        /// <summary>
        /// Recursive call to get the deepest transaction in the tree with a condition.
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="maxDepth"></param>
        /// <param name="currentDepth"></param>
        /// <returns></returns>
        private string GetDeepestDescendent(string recordId, ref int maxDepth, int currentDepth)
        {
            // Only children that have searches are followed when any child has one. Among leaves,
            // the deepest wins, and on a tie the last one visited wins.
            string deepest = string.Empty;

            int depth = currentDepth + 1;

            List<TransformRecordDefinition> childDefs = _tfmDef.RecordDefById(recordId).ChildrenRecords;

            if (childDefs.Count == 0)
            {
                // A return record with no children returns itself at depth 0.
                if (currentDepth > maxDepth || currentDepth == 0)
                {
                    maxDepth = currentDepth;
                    deepest = recordId;
                }
            }


            bool hasChildFilters = false;

            List<TransformRecordDefinition> childrenWithFilters = new List<TransformRecordDefinition>();
            foreach (var child in childDefs)
            {
                if (_paths.ContainsKey(child.RecordId))
                {
                    hasChildFilters = true;
                    childrenWithFilters.Add(child);
                }
            }

            if (hasChildFilters)
            {
                childDefs = childrenWithFilters;
            }

            foreach (TransformRecordDefinition childDef in childDefs)
            {
                string childRet = GetDeepestDescendent(childDef.RecordId, ref maxDepth, depth);

                if (!string.IsNullOrEmpty(childRet))
                {
                    deepest = childRet;
                }
            }

            return deepest;
        }

        /// <summary>
        /// Sets the data node and determines its record ID from the nearest node carrying a 'record' attribute.
        /// </summary>
        private void SetDataNode(XmlNode topData)
        {
            _data = topData;
            
            XmlNode workNode = _data;
            
            // Check we have data with 'record' attribute
            
            for (int i = 0; i < 4; i++)
            {
                if (workNode != null)
                {
                    var helper = new AttributeHelper(workNode);
                    if (helper.HasAttribute("record"))
                    {
                        _dataNodeRecordId = _tfmDef.RecordDefByHash(workNode.Name).RecordId;
                        return;
                    }
                    workNode = workNode.ParentNode;
                }
            }

            if (string.IsNullOrEmpty(_dataNodeRecordId))
            {
                throw new InvalidTransformParameterException(GetType().Name, TransformDataRsrc.TRAN_SELECT_BLDR_CANNOT_DETERMINE_REC_ID);
            }
        }

        /// <summary>
        /// Returns false when parentId is found among the ancestors of recordId, and true when it
        /// is not.
        /// </summary>
        private bool IsRecordParentToReturn(string parentId, string recordId)
        {
            TransformRecordDefinition recDef = _tfmDef.RecordDefById(recordId);
            do
            {
                if (parentId == recDef.ParentRecordId)
                {
                    return false;
                }
                recDef = recDef.ParentRecord;
            }
            while (recDef != null);
            return true;
        }

        /// <summary>
        /// Checks to see if the paths are valid.
        /// </summary>
        private void ValidateParameters()
        {
            if (string.IsNullOrEmpty(_returnRecordId))
            {
                throw new InvalidTransformParameterException(GetType().Name, TransformDataRsrc.TRAN_SELECT_BLDR_NO_RTN_ID);
            }

            // The return record must be the context's record or one of its descendants.
            if (_data != null && _returnRecordId != _dataNodeRecordId && IsRecordParentToReturn(_dataNodeRecordId, _returnRecordId))
            {
                throw new InvalidTransformParameterException(GetType().Name, TransformDataRsrc.TRAN_SELECT_BLDR_RTN_PARENT_TO_CTX);
            }

            foreach (string recordId in _paths.Keys)
            {
                // Every searched record must be the return record or one of its descendants.
                if (_returnRecordId != recordId && IsRecordParentToReturn(_returnRecordId, recordId))
                {
                    throw new InvalidTransformParameterException(GetType().Name, TransformDataRsrc.TRAN_SELECT_BLDR_SEARCH_CHILD_TO_RTN);
                }
            }

            // Default the return transaction record id if query ommits it i.e. want to return child(ren) of search 'dataset'

            if (!_paths.ContainsKey(_returnRecordId))
            {
                // A "*" query makes the return record part of every generated path, even when it
                // has no search of its own.
                _paths.Add(_returnRecordId, "*");
            }
        }

        /// <summary>
        /// Checks to see if we have the supplied record ID.
        /// </summary>
        /// <param name="value"></param>
        private void ValidateRecordId(string value)
        {
            if (!_tfmDef.HasRecord(value))
            {
                throw new InvalidTransformParameterException(GetType().Name, string.Format(TransformDataRsrc.TRAN_SELECT_BLDR_INVALID_RETURN, value));
            }
        }
        #endregion
    }
}

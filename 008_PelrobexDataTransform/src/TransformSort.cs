/*
 * Sorts the XML nodes of transaction records by the sort-key fields declared in the transform
 * definition. The constructor walks the record definition tree once and builds a sorter for each
 * record type that has numbered sort keys. It also marks every ancestor of such a record in a
 * separate map. ProcessAsync then walks the transaction data depth-first, descending only into
 * records on the way to a sorted one, and sorts each sibling set after its children are done.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Utils;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using Pelrobex.Data.Transform;
using Pelrobex.JobDefinition;
using Pelrobex.Log.Model;
using Pelrobex.Resources;
using Pelrobex.Utils.Services;
using Pelrobex.Utils.SortableXmlDocument;

namespace Pelrobex.Data.Transform {
    [TransformType( TransformType = TransformTypes.eSort )]
    class TransformSort :ITransformController {
        private TransactionIterator             _iterator;
        private TransformDefinition             _tfmDef;
        private TransactionFactory              _tranFactory;
        private ConfigurationServices           _configurationServices;
        private CancellationToken               _cancellationToken;
        /// <summary>
        /// Holds the record ids of ancestors of sorted records, each set to true, so the walk can
        /// skip subtrees that have nothing to sort.
        /// </summary>
        private readonly Dictionary<string,bool> 
            _processMapCache =  new Dictionary<string,bool>();
        /// <summary>
        /// One sorter per record id that declares at least one sort key, filled only by
        /// CreateSorters.
        /// </summary>
        private readonly Dictionary<string,SortableXmlSorter> 
            _sorterCache =  new Dictionary<string,SortableXmlSorter>();
        public TransformSort( TransformDefinition inputDefinition, ITransformAuditController auditController, TransactionFactory transactionFactory, bool designMode,
                              ConfigurationServices configurationServices ) {
            _tranFactory = transactionFactory;
            _tfmDef = transactionFactory.TransformDefinition;
            _configurationServices = configurationServices;
            _iterator = new TransactionIterator( _tranFactory.Data,_tfmDef,configurationServices );
            // Sorters are built once here, so ProcessAsync only looks them up.
            CreateSorters( _tfmDef.TopRecordDefinition );
        }
        public Task ProcessAsync( CancellationToken cancellationToken ) {
            _cancellationToken  = cancellationToken;
            // The EOF check guards MoveFirst on empty data; with no transactions nothing is sorted
            // and the task still completes.
            if( !_iterator.EOF ) {
                _iterator.MoveFirst();
                if( _iterator.Read() ) {
                    ProcessRecursive();
                }
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Cancellation is checked once per call, which means once per sibling set reached, not
        /// once per record.
        /// </summary>
        private void ProcessRecursive() {
            _cancellationToken.ThrowIfCancellationRequested();
            // The first transaction read at this level is captured before the sibling loop, and
            // SortNodes later uses it to find the shared parent node.
            Transaction transaction = _iterator.Item();
            string hashCode = transaction.TransactionId;
            // Only an ancestor of a sorted record iterates its siblings and recurses; a sorted
            // leaf level skips straight to the single sort below.
            if( _processMapCache.ContainsKey( hashCode ) && _processMapCache[hashCode] ) {
                do {
                    foreach( TransformRecordDefinition childDef in transaction.Definition.ChildrenRecords ) {
                        if( _iterator.HasChild( childDef.RecordId ) && _iterator.MoveChild( childDef.RecordId ) ) {
                            // After MoveChild, the iterator is positioned on the child set.
                            // MoveFirst and Read load its first item before recursing, and
                            // MoveParent restores this level so the outer Read continues with the
                            // next sibling.
                            _iterator.MoveFirst();
                            if( _iterator.Read() ) {
                                ProcessRecursive();
                            }
                            _iterator.MoveParent();
                        }
                    }
                } while( _iterator.Read() );
            }
            // Sorting runs after the sibling loop has finished reading, so the nodes are reordered
            // only once the iterator is done with this set.
            if( _sorterCache.ContainsKey( hashCode ) ) {
                SortNodes( transaction );
            }
        }
        private void SortNodes( Transaction transaction ) {
            // Takes every child node of the transaction's parent, so one call reorders the whole
            // sibling set rather than a single record.
            XmlNodeList xNodeList = transaction.Data.ParentNode.ChildNodes;
            SortableXmlDocument.Sort( transaction.Data.OwnerDocument,xNodeList,_sorterCache[transaction.TransactionId] );
        }
        private void CreateSorters( TransformRecordDefinition recDef ) {
            int ixSrtField = 0;
            List<TransformRecordField> fields = null;
            List<SortableXmlSorter> sorters = new List<SortableXmlSorter>();
            do {
                // Keys are looked up as "1", "2", "3"… in order, and the loop stops at the first
                // missing number. With keys 1 and 3 but no 2, only key 1 is used. When several
                // fields share a number, only the first is taken.
                fields = recDef.FieldsByAttributeValue( GlobalResources.XML_ATTR_TFM_SORT_SORT_KEY,( ++ixSrtField ).ToString() );
                if( fields.Count > 0 ) {
                    TransformRecordField fld = fields[0];
                    // Without an explicit direction attribute, a key sorts descending.
                    SortType sortType = SortType.Descending;
                    if( fld.Attributes.HasAttribute( GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR ) ) {
                        sortType = fld
                            .Attributes.AttributeByName( GlobalResources.XML_ATTR_TFM_SORT_SORT_DIR ).ConvertTo<SortType>();
                    }
                    string xPath = fld.HashCode;
                    // A field type not listed here adds no sorter, but the loop still goes on to
                    // the next key number.
                    switch( fld.Type ) {
                        case IntManFieldTypeEnum.eDecimal:
                            sorters.Add( new SortableXSXPathValue<decimal>( sortType,xPath ) );
                            break;
                        case IntManFieldTypeEnum.eLongInt:
                            sorters.Add( new SortableXSXPathValue<int>( sortType,xPath ) );
                            break;
                        case IntManFieldTypeEnum.eString:
                            sorters.Add( new SortableXSXPathValue<string>( sortType,xPath ) );
                            break;
                        case IntManFieldTypeEnum.eDate:
                            sorters.Add( new SortableXSXPathValue<DateTime>( sortType,xPath ) );
                            break;
                        case IntManFieldTypeEnum.eBoolean:
                            sorters.Add( new SortableXSXPathValue<bool>( sortType,xPath ) );
                            break;
                    }
                }
            } while( fields.Count > 0 );
            // With keys 1 (string) and 2 (decimal), the two sorters are combined in key order into
            // one multi-key sorter.
            if( sorters.Count > 1 ) {
                _sorterCache.Add( recDef.RecordId,new SortableXSMulti( sorters.ToArray() ) );
                AddSorterCache( recDef );
            }
            else if( sorters.Count == 1 ) {
                _sorterCache.Add( recDef.RecordId,sorters[0] );
                AddSorterCache( recDef );
            }

            foreach( TransformRecordDefinition childRecordDef in recDef.ChildrenRecords ) {
                CreateSorters( childRecordDef );
            }
        }
        /// <summary>
        /// Marks every ancestor up to the root, so ProcessRecursive descends from the top record
        /// down to this one.
        /// </summary>
        private void AddSorterCache( TransformRecordDefinition recDef ) {
            TransformRecordDefinition parentDef = recDef.ParentRecord;
            while( parentDef != null ) {
                _processMapCache[parentDef.RecordId] = true;
                parentDef = parentDef.ParentRecord;
            }
        }
    }
}

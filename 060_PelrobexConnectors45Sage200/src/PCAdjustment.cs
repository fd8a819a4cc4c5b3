/*
 * Imports project costing adjustments into Sage 200, one posted adjustment per "ProjectAdjustment"
 * header transaction read from the iterator. CreateTransactions checks the first header's id, then
 * passes each header to CreateEntry. CreateEntry picks a revenue or cost coordinator, fills the
 * header fields, walks the "AdjustmentDetail" children through CreateAdjustmentItem and posts.
 * Because posting happens inside CreateEntry, Post is not supported. Initialise must run first,
 * since every other member uses the iterator, wrapper and error action it stores, and disposing
 * the importer disposes that wrapper.
 */
using System;

using Sage.Accounting;
using Sage.Accounting.ProjectCosting;
using Sage.Common.Collections;
using Sage.Common.DataAccess;
using Sage.ObjectStore;

using Pelrobex.Data.Transform.InteropThunk;
using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.Connectors45.Sage200
{
    internal class PCAdjustment    :   ISage200Import,    IDisposable
    {
        /// <summary>
        /// Transaction field that says whether a revenue adjustment is created;
        /// CreateRevenueAdjustment explains how its text is read.
        /// </summary>
        private     const   string              CREATE_REVENUE_ADJ  =  "CreateRevenueAdjustment";

        /// <summary>
        /// Expected id of each top-level record. CreateTransactions rejects the load when the first
        /// record differs, and CreateEntry's cleanup uses it to tell whether the iterator is still
        /// on a child.
        /// </summary>
        private     const   string              SAGE200_ADJ_HDR     =   "ProjectAdjustment";
        /// <summary>
        /// Id of the child records that become adjustment items. The same id is passed to both
        /// HasChild and MoveChild.
        /// </summary>
        private     const   string              SAGE200_ADJ_DTL     =   "AdjustmentDetail";
        
        private              Application                            _application    ;

        private              eTransformErrorAction                  _errAction      ;

        private              TransactionIterator                    _iterator       ;

        private              Sage200APIWrapper                      _sageWrap       ;

        private              string                                 _transformId    ;

        #region ISage200Import Members

        void ISage200Import.Initialise( string                      transformId     ,
                                        TransactionIterator         iterator        ,
                                        eERPUpdateOperation         updateOperation ,
                                        eTransformErrorAction       errorAction     ,
                                        Sage200APIWrapper           wrapper         )
        {
            _transformId  =  transformId    ;
            _iterator     =  iterator       ;
            _errAction    =  errorAction    ;
            _sageWrap     =  wrapper        ;
            // The application is taken from the wrapper, and Dispose(true) later disposes that
            // wrapper, so the wrapper belongs to this importer once it is passed in.
            _application  =  wrapper.Application;
        }

        bool ISage200Import.IsPrintJob  {   get { return false; }   }

        void ISage200Import.CreateTransactions()
        {
            string   tranID  =   string.Empty;

            int      tranCnt =   0;

            if (false == _iterator.EOF)
            {
                _iterator.MoveFirst();
                Transaction tran    =   _iterator.Item;

                tranID = tran.TransactionId();

                // Only the first record's id is checked, and before anything is imported, so a
                // load of the wrong transaction type stops before any adjustment posts.
                if (tranID != SAGE200_ADJ_HDR)
                {
                    throw new Exception( string.Format( Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tranID, SAGE200_ADJ_HDR ) );
                }
            }

            for (tranCnt = 0; _iterator.Read(); tranCnt ++)
            {
                Transaction         transaction     =   _iterator.Item;

                _sageWrap.AuditController.OnProcess( ref _transformId, ref transaction );

                CreateEntry( transaction );

                // Runs after every 100th record: tranCnt 99 gives (99 + 1) % 100 == 0, then 199,
                // 299 and so on.
                if ((tranCnt + 1) % 100 == 0)
                {
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        void ISage200Import.Post()
        {
            // Each adjustment is already posted in CreateEntry, so there is no separate post step
            // to run.
            throw new NotSupportedException();
        }

        #endregion

        /// <summary>
        /// A failed record is logged and skipped. The exception is rethrown only when the error
        /// action is Abort, which stops the whole load.
        /// </summary>
        void CreateEntry    ( Transaction                            transaction     )
        {
            PCProjectItemAdjustmentCoordinator   coordinator     =   null    ;
            bool                                 bolIsRevenueType=   true    ;

            try
            {
                // The coordinator type decides which rate field CreateAdjustmentItem fills, so
                // bolIsRevenueType must follow the same choice.
                if (CreateRevenueAdjustment(transaction))
                {
                    coordinator = PCProjectRevenueAdjustmentFactory.Factory.CreateNew();
                }
                else
                {
                    bolIsRevenueType    =   false    ;

                    coordinator     =   PCProjectCostAdjustmentFactory.Factory.CreateNew();
                }

                _sageWrap.SetField(coordinator, "AdjustmentDate", transaction);

                _sageWrap.SetField(coordinator, "UseJournalNumber", transaction);

                // UseJournalNumber has to be set before this test. Reference is copied from the
                // transaction only when journal numbering is off.
                if (false == coordinator.UseJournalNumber)
                {
                    _sageWrap.SetField(coordinator, "Reference", transaction);
                }

                _sageWrap.SetField(coordinator, "SecondReference", transaction);

                string      childTranId     =   SAGE200_ADJ_DTL;

                // HasChild and MoveChild take the id by ref, so it is reset before each call in
                // case the previous call changed it.
                if (_iterator.HasChild(ref childTranId))
                {
                    childTranId     =   SAGE200_ADJ_DTL;

                    if (_iterator.MoveChild(ref childTranId))
                    {
                        // Each detail row is audited and added as one item on the same
                        // coordinator. MoveParent then returns the iterator to the header once all
                        // children are read.
                        while (_iterator.Read())
                        {
                            Transaction     itemtran    =   _iterator.Item;

                            _sageWrap.AuditController.OnProcess(ref _transformId, ref itemtran);

                            CreateAdjustmentItem(coordinator, itemtran, bolIsRevenueType);
                        }

                        _iterator.MoveParent();
                    }
                }

                // The items must net to a zero goods value. For example, +100.00 on one item and
                // -100.00 on another passes, but a lone +100.00 fails before Post is reached.
                ExceptionExtensions.Check<Sage200ImportException>( coordinator.TotalGoodsValue == decimal.Zero, Sage200Rsrc.PC_ADJ_NOT_ZERO );

                coordinator.Post();

                _sageWrap.AuditController.OnInsert( ref _transformId, ref transaction );

                string      journalNumberField  =   "JournalNumber";

                // The journal number is read after Post and written back only when journal
                // numbering is on and the transaction has a JournalNumber field to receive it.
                if (coordinator.UseJournalNumber && transaction.HasField( ref journalNumberField ))
                {
                    object  journalNumber   =   coordinator.JournalNumber;

                    journalNumberField  =   "JournalNumber";

                    transaction.SetFieldValue( ref journalNumberField, ref journalNumber );
                }

            }
            catch (Exception e)
            {
                // Any failure, including the zero-total check, is logged against the header. Under
                // other error actions the method returns and the loop moves on to the next header.
                _sageWrap.LogError( transaction, e, Sage200Rsrc.PC_ADJ_ERR );

                switch (_errAction)
                {
                    case eTransformErrorAction.eTransformErrorActionAbort:    throw;
                }
            }
            finally 
            {
                if (coordinator != null)
                {
                    // Items added so far are cleared whether or not Post ran, and then the
                    // coordinator is disposed.
                    coordinator.ProjectAdjustmentItems.Clear();
                }
                DisposeObj( coordinator );

                // If an exception left the iterator on a detail row, this moves it back to the
                // header level so the outer Read loop continues with the next header.
                if (_iterator.Item.TransactionId() != SAGE200_ADJ_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        void CreateAdjustmentItem    ( PCProjectItemAdjustmentCoordinator     coordinator     ,
                                       Transaction                            itemTransaction, 
                                       bool                                   isRevenue       )
        {
            // AddNew places the item in the coordinator's collection before any of its fields are
            // filled.
            PCProjectAdjustmentItem             item        =   (PCProjectAdjustmentItem)coordinator.ProjectAdjustmentItems.AddNew();

            string                              projCode    =   itemTransaction.GetFieldValues<string>( "ProjectCode" );

            string                              projItemCode=   itemTransaction.GetFieldValues<string>( "ProjectItemCode" );

            _sageWrap.SetFieldFromFactoryFetch( itemTransaction, "ProjectCode", item, "Project", PCProjectFactory.Factory, true );

            // The project item is found through the not-billed cost and revenue summary, filtered
            // by the project code as parent and by the item code. The first match supplies the id
            // used to fetch the cost item.
            PCCostRevenueSummaryViews    viewQuery       =   PCCostRevenueSummaryViews.CreateNew(CostRevenueAnalysisEnum.CostsRevenuesNotBilled, ProjectEnquiryGroupingEnum.Project);

            viewQuery.Query.Filters.Add(new Filter("ParentProjectItemCode", projCode));

            viewQuery.Query.Filters.Add(new Filter("ProjectItemCode", projItemCode));

            viewQuery.Find();

            PCCostRevenueSummaryView     summaryView     =   viewQuery.First;

            // A missing project item raises an import exception naming the item code, and
            // CreateEntry then logs it for the whole header.
            ExceptionExtensions.Check<Sage200ImportException>( summaryView != null, Sage200Rsrc.PC_ADJ_PROJ_ITEM_NOT_EXIST, projItemCode );

            _sageWrap.SetField( item, "ProjectCostItem", PCProjectCostItemFactory.Factory.Fetch( summaryView.PCProjectItemID ) );

            _sageWrap.SetField( item, "Narrative"           ,   itemTransaction );

            _sageWrap.SetField( item, "TransactionDate"     ,   itemTransaction );

            string                       fieldName       =   "NominalSpecification";

            // The nominal specification is built from the raw field value, which is null when the
            // field is absent.
            _sageWrap.SetField( item, "NominalSpecification", 
                                _sageWrap.CreateNonimalSpec(itemTransaction.GetValueNullReturn(ref fieldName) as string) );

            _sageWrap.SetField( item, "AnalysisCode"        ,   itemTransaction );

            // Quantities and rates are passed 5 decimal places and money values 2.
            _sageWrap.SetFieldDecimal( item, "Quantity"     ,   itemTransaction, 5 );

            if (isRevenue)
            {
                _sageWrap.SetFieldDecimal( item, "RevenueRate"  ,   itemTransaction, 5 );
            }
            else
            {
                _sageWrap.SetFieldDecimal( item, "CostRate"     ,   itemTransaction, 5 );
            }

            _sageWrap.SetFieldDecimal( item, "GoodsValue"       ,   itemTransaction, 2 );

            fieldName   =   "TaxCode";

            // The tax code is optional; when the transaction has no such field, it is not set
            // here.
            if (itemTransaction.HasField(ref fieldName))
            {
                _sageWrap.SetTaxCode( itemTransaction, "TaxCode", item, "TaxCode" );
            }

            // Cost items also carry the chargeable side: a charge rate and the value to bill.
            if (false == isRevenue)
            {
                _sageWrap.SetFieldDecimal( item, "ChargeRate"   ,   itemTransaction, 5 );

                _sageWrap.SetFieldDecimal( item, "ValueToBill"  ,   itemTransaction, 2 );
            }
        }

        bool CreateRevenueAdjustment( Transaction transaction )
        {
            bool    bolIsRevenue    =   true;

            string  fieldName       =   CREATE_REVENUE_ADJ;

            // TryParse sets the out value to false whenever parsing fails, so the initial true
            // never survives. A missing field or null gives a cost adjustment, and only text such
            // as "true" or "True" gives revenue.
            bool.TryParse( transaction.GetValueNullReturn( ref fieldName ) as string, out bolIsRevenue );

            return bolIsRevenue;
        }

        void DisposeObj( IDisposable obj )
        {
            if (obj != null)
            {
                obj.Dispose();

                obj = null;
            }
        }

        #region IDisposable Members

        ~PCAdjustment()
        {
            // The finalizer passes false, which disposes nothing; the wrapper is disposed only
            // through an explicit call to Dispose.
            Dispose( false );
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose( bool disposing )
        {
            if (disposing)
            {
                DisposeObj( _sageWrap );
            }
        }

        #endregion
    }
}

/*
 * Imports project costing adjustments into Sage 200. Each header transaction becomes one revenue
 * or cost adjustment coordinator: its header fields come from the transaction, its child detail
 * transactions become adjustment items, and it is posted only when those items net to zero goods
 * value. CreateTransactions walks the header level of the TransactionIterator, CreateEntry steps
 * down into the detail children and back up, and CreateAdjustmentItem resolves each item's project
 * and cost item before copying values. Initialise must run first, because it supplies the
 * iterator, error action and wrapper that every other method uses.
 */
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System;
using Sage.Accounting.ProjectCosting;

namespace Pelrobex.Connectors45.Sage200
{
    internal class PCAdjustment : ISage200Import, IDisposable
    {
        #region Constants...

        /// <summary>
        /// Name of the optional header field that chooses between a revenue and a cost adjustment;
        /// see CreateRevenueAdjustment for how its text is read.
        /// </summary>
        private const string CREATE_REVENUE_ADJ = "CreateRevenueAdjustment";
        private const string SAGE200_ADJ_HDR = "ProjectAdjustment";  // Transaction Header Id...
        private const string SAGE200_ADJ_DTL = "AdjustmentDetail";     // Transaction Child Id...

        #endregion

        #region Fields...

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        /// <summary>
        /// Wrapper handed over in Initialise; Dispose(true) disposes it, so this object owns it
        /// from Initialise on.
        /// </summary>
        private Sage200APIWrapper _sageWrap;
        private string _transformId;

        #endregion

        #region ISage200Import interface implementation...

        #region Public Methods...

        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _sageWrap = wrapper;
            _application = wrapper.Application;
        }

        #endregion

        #region Public Properties...

        bool ISage200Import.IsPrintJob
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Public Methods...

        /// <summary>
        /// Only the first transaction's id is checked, so a document that does not start with a
        /// ProjectAdjustment header fails before anything is posted; an empty iterator skips both
        /// the check and the loop.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            var currTranID = string.Empty;

            if (!_iterator.EOF)
            {
                _iterator.MoveFirst();
                currTranID = _iterator.Item().TransactionId;

                if (currTranID != SAGE200_ADJ_HDR)
                {
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, currTranID, SAGE200_ADJ_HDR));
                }
            }

            const int GC_TRAN_CNT = 100;
            var tranCnt = 0;

            // Each Read moves to the next header; CreateEntry leaves the iterator back on the
            // header level so this loop carries on from there.
            while (_iterator.Read())
            {
                var tran = _iterator.Item();
                _sageWrap.AuditController.OnProcess(_transformId, tran);

                CreateEntry(tran);

                tranCnt++;
                // Forces a collection after every 100 headers (the 100th, 200th and so on),
                // waiting for pending finalizers first, to release Sage objects built up during a
                // long import.
                if (tranCnt % GC_TRAN_CNT == 0)
                {
                    GC.WaitForPendingFinalizers();
                    GC.Collect();
                }
            }
        }

        void ISage200Import.Post()
        {
            throw new NotImplementedException();
        }

        #endregion

        #endregion

        #region Private Methods...

        /// <summary>
        /// Builds, fills and posts one adjustment from a header transaction. A failure is logged
        /// and then either rethrown when the error action is eRollback, or swallowed so the caller
        /// moves on to the next header.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            PCProjectItemAdjustmentCoordinator coordinator = null;
            var isRevenue = true;
            try
            {
                if (CreateRevenueAdjustment(transaction))
                {
                    coordinator = PCProjectRevenueAdjustmentFactory.Factory.CreateNew();
                }
                else
                {
                    isRevenue = false;
                    coordinator = PCProjectCostAdjustmentFactory.Factory.CreateNew();
                }
                _sageWrap.SetField(coordinator, nameof(coordinator.AdjustmentDate), transaction);
                _sageWrap.SetField(coordinator, nameof(coordinator.UseJournalNumber), transaction);
                // With UseJournalNumber set, the reference field is not copied; the journal number
                // assigned on posting is written back further down instead.
                if (!coordinator.UseJournalNumber)
                {
                    _sageWrap.SetField(coordinator, nameof(coordinator.Reference), transaction);
                }
                _sageWrap.SetField(coordinator, nameof(coordinator.SecondReference), transaction);

                // Details are read as a child level of the iterator; MoveParent after the loop
                // returns to the header so the outer Read continues at the next header.
                if (_iterator.HasChild(SAGE200_ADJ_DTL) && _iterator.MoveChild(SAGE200_ADJ_DTL))
                {
                    while (_iterator.Read())
                    {
                        var itemTransaction = _iterator.Item();
                        _sageWrap.AuditController.OnProcess(_transformId, itemTransaction);

                        CreateAdjustmentItem(coordinator, itemTransaction, isRevenue);
                    }
                    _iterator.MoveParent();
                }

                // Posting is refused unless the items' goods values sum to zero: items of 150.00
                // and -150.00 pass, while 150.00 and -100.00 raise a Sage200ImportException.
                ExceptionExtensions.Check<Sage200ImportException>(coordinator.TotalGoodsValue == decimal.Zero, Sage200Rsrc.PC_ADJ_NOT_ZERO);

                coordinator.Post();
                _sageWrap.AuditController.OnInsert(_transformId, transaction);

                // The journal number is known only after Post, and it is copied back only when the
                // transaction has a JournalNumber field to receive it.
                if (coordinator.UseJournalNumber && transaction.HasField("JournalNumber"))
                {
                    transaction.SetFieldValue("JournalNumber", coordinator.JournalNumber, true);
                }
            }
            catch (Exception ex)
            {
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PC_ADJ_ERR);
                switch (_errAction)
                {
                    case eTransformErrorAction.eRollback:
                        // Throw the exception to roll back the transaction
                        throw;

                    default:
                        // Continue with next transaction
                        break;
                }
            }
            finally
            {
                // The items are cleared before the coordinator is disposed, on success and failure
                // alike.
                if (coordinator != null)
                {
                    coordinator.ProjectAdjustmentItems.Clear();
                }

                DisposeObj(coordinator);

                // If an exception left the iterator on a detail row, this returns it to the header
                // level so the outer loop stays on headers.
                if (_iterator.Item().TransactionId != SAGE200_ADJ_HDR)
                {
                    _iterator.MoveParent();
                }
            }
        }

        /// <summary>
        /// Adds one item to the coordinator from a detail transaction. The project comes from
        /// ProjectCode through the project factory. The cost item is found through a cost and
        /// revenue summary view filtered by that project code as parent and by ProjectItemCode, and
        /// the first match's id is then fetched; no match raises a Sage200ImportException naming
        /// the item code.
        /// </summary>
        private void CreateAdjustmentItem(PCProjectItemAdjustmentCoordinator coordinator, Transaction itemTransaction, bool isRevenue)
        {
            var item = (PCProjectAdjustmentItem)coordinator.ProjectAdjustmentItems.AddNew();
            var projCode = itemTransaction.GetValue<string>(nameof(item.ProjectCode));
            var pcItemCode = itemTransaction.GetValue<string>(nameof(item.ProjectItemCode));

            _sageWrap.SetFieldFromFactoryFetch(itemTransaction, nameof(item.ProjectCode), item, nameof(item.Project), PCProjectFactory.Factory, true);

            var summary = PCCostRevenueSummaryViews.CreateNew(CostRevenueAnalysisEnum.ByItem, ProjectEnquiryGroupingEnum.ByItem);
            summary.Query.Filters.Add(new Sage.ObjectStore.Filter("ParentProjectItemCode", projCode));
            summary.Query.Filters.Add(new Sage.ObjectStore.Filter("ProjectItemCode", pcItemCode));
            summary.Find();

            var summaryItem = summary.First;
            ExceptionExtensions.Check<Sage200ImportException>(summaryItem != null, Sage200Rsrc.PC_ADJ_PROJ_ITEM_NOT_EXIST, pcItemCode);
            _sageWrap.SetField(item, nameof(item.ProjectCostItem), PCProjectCostItemFactory.Factory.Fetch(summaryItem.PCProjectItemID));

            _sageWrap.SetField(item, nameof(item.Narrative), itemTransaction);
            _sageWrap.SetField(item, nameof(item.TransactionDate), itemTransaction);
            _sageWrap.SetField(item, nameof(item.NominalSpecification), _sageWrap.CreateNonimalSpec(itemTransaction.GetValueNullReturn(nameof(item.NominalSpecification)) as string));
            _sageWrap.SetField(item, nameof(item.AnalysisCode), itemTransaction);
            // The last argument passed is 5 for quantity and rates, and 2 for goods value and
            // value to bill.
            _sageWrap.SetFieldDecimal(item, nameof(item.Quantity), itemTransaction, 5);
            // Revenue items take a revenue rate; cost items take a cost rate and, further down, a
            // charge rate and a value to bill.
            if (isRevenue)
            {
                _sageWrap.SetFieldDecimal(item, nameof(item.RevenueRate), itemTransaction, 5);
            }
            else
            {
                _sageWrap.SetFieldDecimal(item, nameof(item.CostRate), itemTransaction, 5);
            }
            _sageWrap.SetFieldDecimal(item, nameof(item.GoodsValue), itemTransaction, 2);
            // TaxCode is optional in the incoming data and is set only when the transaction has
            // that field.
            if (itemTransaction.HasField(nameof(item.TaxCode)))
            {
                _sageWrap.SetTaxCode(itemTransaction, nameof(item.TaxCode), item, nameof(item.TaxCode));
            }

            if (!isRevenue)
            {
                _sageWrap.SetFieldDecimal(item, nameof(item.ChargeRate), itemTransaction, 5);
                _sageWrap.SetFieldDecimal(item, nameof(item.ValueToBill), itemTransaction, 2);
            }
        }
        
        /// <summary>
        /// Returns true for a revenue adjustment. bool.TryParse sets its out value to false when it
        /// fails, so a missing, null or non-boolean field such as "yes" yields false and a cost
        /// adjustment; only text that parses as true, such as "True", yields a revenue adjustment.
        /// </summary>
        private bool CreateRevenueAdjustment(Transaction transaction)
        {
            var createRevenueAdj = true;

            bool.TryParse(transaction.GetValueNullReturn(CREATE_REVENUE_ADJ) as string, out createRevenueAdj);

            return createRevenueAdj;
        }

        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        #endregion

        #region Destructors...

        ~PCAdjustment()
        {
            Dispose(false);
        }

        #endregion

        #region IDisposable Members...

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Implementation - Unmanaged Code...

        /// <summary>
        /// Only the wrapper is released; the finalizer path passes false and releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose of managed resources here... 
                DisposeObj(_sageWrap);
            }
        }

        #endregion
    }
}  

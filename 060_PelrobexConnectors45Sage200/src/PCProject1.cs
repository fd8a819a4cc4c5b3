/*
 * Imports project-costing projects into Sage 200 from transform transactions, creating new
 * projects or updating ones found by code. Initialise stores the iterator, API wrapper, error
 * action and the insert, update and delete flags. CreateTransactions then checks the root tag,
 * reads the auto-numbering setting, and passes each Project transaction to CreateEntry.
 * CreateEntry builds or loads the project tree and sets the root fields, analysis values and
 * customer billing contract. AddChildren then walks numbered child nodes recursively, adding or
 * updating cost groups and cost items. The iterator position is shared state: each step that moves
 * into child nodes moves back out in a finally block.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Data.Transform.InteropThunk;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.Billing;
using Sage.Accounting.Common;
using Pelrobex.Connectors45;
using Sage.Common.Data;
using System.Linq;
using Sage.Common.Collections.Generic;
using Sage.Common.DataAccess;
using Pelrobex.Utils;
using Sage.ObjectStore.Builder;

namespace Pelrobex.Connectors45.Sage200
{
    internal class PCProject1 : ISage200Import, System.IDisposable
    {
        #region private constants and statics
        /// <summary>
        /// Transaction id that the root node and every project record must carry.
        /// </summary>
        private const string SAGE200_PC_PROJECT = "Project";
        /// <summary>
        /// Child nodes are tagged by depth, e.g. depth 1 gives "Child1" and depth 3 gives "Child3".
        /// </summary>
        private const string SAGE200_CHILD_FMT = "Child{0}";
        #endregion

        #region private member data

        private Sage.Accounting.Application _application;
        private eTransformErrorAction _errAction;
        private TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private eERPUpdateOperation _updateOperation;
        /// <summary>
        /// Read from the project-costing settings in CacheTransactionFields. When true, CreateEntry
        /// leaves Code unset on new projects, and the stored code is copied back to the transaction
        /// after saving.
        /// </summary>
        private bool _autoGenProjectNo;
        private bool _isUpdating;
        private bool _isInserting;
        private bool _isDeleting;

        #endregion

        #region ISage200Import Members
        /// <summary>
        /// The operation flags are combined bitwise. A value holding both eInsert and eUpdate sets
        /// both booleans, so CreateEntry creates unmatched projects and updates matched ones in the
        /// same run.
        /// </summary>
        void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _sageWrap = wrapper;
            _application = wrapper.Application;
            if ((_updateOperation & eERPUpdateOperation.eUpdate) == eERPUpdateOperation.eUpdate)
                _isUpdating = true;
            if ((_updateOperation & eERPUpdateOperation.eInsert) == eERPUpdateOperation.eInsert)
                _isInserting = true;
            if ((_updateOperation & eERPUpdateOperation.eDelete) == eERPUpdateOperation.eDelete)
                _isDeleting = true;
        }

        /// <summary>
        /// Always false; this importer writes records and never produces print output.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        void ISage200Import.CreateTransactions() // this is called every pass (for each transaction from the transform to be transferred)
        {
            if (!_iterator.EOF)
            {
                // Checks the root transaction before any record is processed. A tag other than
                // "Project" throws at once, before any Sage object is touched.
                _iterator.MoveFirst();
                Transaction transaction = _iterator.Item;
                string tag = transaction.TransactionId();
                // The auto-number setting is read here, so if the iterator starts at EOF it keeps
                // its earlier value (false on a new instance).
                CacheTransactionFields(transaction);
                if (tag != SAGE200_PC_PROJECT)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, tag, SAGE200_PC_PROJECT));
            }
            int pass = 0;
            while (_iterator.Read()) //this loop executes only once, because the InteropXmlAdaptor/TransformProcessorProx return a single root node with the defined tag (PC_PROJECT)
            {
                Transaction transaction = _iterator.Item; // Root Transform node from TransactionIterator

                // call OnProcess 
                _sageWrap
                .AuditController
                .OnProcess(_transformId, transaction);

                CreateEntry(transaction); // New BO and assign fields
                pass++;
                // The pass counter is handed to MemoryManager by reference.
                MemoryManager.UpdateReleaseMemory(ref pass);
            }
        }

        /// <summary>
        /// Left empty because CreateEntry saves each project through the coordinator as it goes,
        /// leaving nothing pending at post time.
        /// </summary>
        void ISage200Import.Post()
        {
        }
        #endregion

        #region private methods
        /// <summary>
        /// creats a pcProject object and assigns the fields. Tran fields not in the schema that have 
        /// not been irrelevent to Sage are ignored. Tran fields that are red herrings and not set
        /// cause problems. So do not include them in the transform.
        /// </summary>
        private void CreateEntry(Transaction transaction)
        {
            ProjectHierarchyTreeCoordinator coordinator = null;
            PCProject project;
            PCProjectLevels levels;
            PCProjectLevel level;
            PCProjectItem item = null;
            bool isNewProject = false;
            try
            {
                // The root-status view is searched only when the transaction carries a set Code.
                // Without a Code it stays unqueried, and the branches below treat the record as
                // new.
                Sage.Accounting.PersistentPCProjectRootStatusVws vws = new Sage.Accounting.PersistentPCProjectRootStatusVws();
                if ((transaction.HasField("Code") && transaction.IsFieldSet("Code")))
                {
                    Sage.ObjectStore.Query query = new Sage.ObjectStore.Query();
                    var filters = query.Filters;
                    filters.Add(new Sage.ObjectStore.Filter(typeof(Sage.ObjectStore.Filter), "Code", 0, transaction.GetFieldValues("Code")));
                    vws.Find(query);
                }
                // get the coordinator
                coordinator = ProjectHierarchyTreeCoordinatorFactory.Factory.CreateNew(PCProjectTreeFactory.Factory.CreateNew());
                // Insert applies when inserting is enabled and either no project has this Code or
                // no Code was given. Update applies when updating is enabled, a match exists and
                // Code is set. Any other combination returns early, and the finally block still
                // unlocks and disposes the coordinator.
                if ((_isInserting && (vws.IsEmpty || !(transaction.HasField("Code") && transaction.IsFieldSet("Code")))))
                {
                    levels = PCProjectLevelsFactory.Factory.CreateNew();
                    level = levels.First;
                    project = PCProjectFactory.Factory.CreateNew(level);
                    if (!_autoGenProjectNo)
                        _sageWrap.SetField(project, "Code", transaction);
                    coordinator.PCProjectTree.AddNode(project, string.Empty, 0);
                    isNewProject = true;
                }
                else if ((_isUpdating && !vws.IsEmpty) && (transaction.HasField("Code") && transaction.IsFieldSet("Code")))
                {
                    // Loads the whole stored hierarchy under the matched project's root item, so
                    // that AddChildren can match existing children by type and code.
                    coordinator.PCProjectTree.LoadTree(new DbKey(vws.First.PCProjectItem), true);
                }
                else
                    return; // nothing to do
                item = coordinator.PCProjectTree.RootProjectItem.PCProjectItem;
                _sageWrap.SetField(item, "Title", transaction);
                _sageWrap.SetField(item, "Description", transaction);
                _sageWrap.SetField(item, "OverrideSubItemRevenueBudgets", transaction);
                _sageWrap.SetFieldDecimal(item, "BudgetCostQuantity", transaction, 5);
                _sageWrap.SetFieldDecimal(item, "BudgetCostValue", transaction, 2);
                AddAnalysisFields(transaction, item.AnalysisFieldSelections);
                AddDefaultCustomer(transaction, coordinator, item);
                // Children start at depth 1 under the root item's identity, so the first child tag
                // read is "Child1".
                AddChildren(coordinator, coordinator.PCProjectTree, transaction, coordinator.PCProjectTree.RootProjectItemUniqueIdentity, 1);
                // A set delete flag only raises the OnDelete audit call here. The project is still
                // saved by the update below.
                if (_isDeleting && IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    _sageWrap
                    .AuditController
                    .OnDelete(_transformId, transaction);
                // Saves the project tree, excluding attachments.
                coordinator.UpdateExcludingAttachments();
                //now update the dummy fields on the transect so that the OnX funcs work as intended
                if (transaction.HasField("Code"))
                    transaction.SetFieldValue("Code", item.Code);
                if (isNewProject)
                    _sageWrap
                    .AuditController
                    .OnInsert(_transformId, transaction);
                else
                    _sageWrap
                    .AuditController
                    .OnUpdate(_transformId, transaction);
            }
            catch (Exception ex)
            {
                string dbErr = string.Empty;
                _sageWrap.LogError(transaction, ex, Sage200Rsrc.PC_PROJ_IMP_ERR);
                // Only Abort rethrows. Every other error action logs and goes on to the
                // next record, leaving any unsaved changes for this project unsaved.
                switch (_errAction)
                {
                    // Every other error action falls out of the switch and returns normally.
                    case eTransformErrorAction.eTransformErrorActionAbort:
                        throw;
                }
            }
            finally
            {
                // for somereason child items only get incremented in the Process() driver function.
                // typically for a hierarchy, multiple Process()
                // lvl1:And
                // lvl2:Ave
                // lvl3:Dev
                // lvl4:Mnt
                // so when we reach the end of a hierarchy we need to go back to the 2nd level node (the root transform tag)
                // NB the first item is the blank isqdi=1 preceding 1st level node, don't know why
                // there is no special treatment required for mixed child nodes.
                // for each \Project we need to move parent aka go back to tread the nodes, so we can keep track of depth
                if (_iterator.Item.TransactionId() != SAGE200_PC_PROJECT)
                    _iterator.MoveParent();
                if (coordinator != null)
                {
                    // Unlocks the tree before disposing the coordinator, on every path where the
                    // coordinator was created.
                    coordinator.PCProjectTree.UnlockTree();
                    if (coordinator != null)
                        coordinator.Dispose();
                }
            }
        }

        /// <summary>
        /// Adds or updates the children of one tree node. It moves the iterator into the child
        /// nodes tagged for childDepth, reads each one, and sends cost groups and cost items to
        /// their handlers. Cost groups recurse one level deeper, so a Child1 cost group's own
        /// children are read from "Child2".
        /// </summary>
        private void AddChildren(ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, Transaction parentTransaction, string parentIdentity, int childDepth)
        {
            bool bMovedDown = false;
            try
            {
                string tag = string.Format(SAGE200_CHILD_FMT, childDepth);
                // The tag is passed by reference to MoveChild. bMovedDown records that the
                // iterator went down, so that finally moves back up exactly once.
                if (_iterator.MoveChild(ref tag)) // Only children of parent transform node of current transaction, should only be immediateChildren
                {
                    bMovedDown = true;
                    // Counts only cost groups and cost items. Other item types are skipped without
                    // using a sequence number.
                    int seq = 0;
                    while (_iterator.Read())
                    {
                        Transaction t = _iterator.Item;
                        PCProjectItemTypeEnum itemType = Converter.ConvertTo<PCProjectItemTypeEnum>(t.GetFieldValues("PCProjectItemTypeID"));
                        string itemId = (string)t.GetFieldValues("Code");
                        PCProjectItemInfoView initialChildItem = null;
                        // Matching searches the immediate children of the current parent, so a
                        // nested group or item is reused when a sibling under that parent has the
                        // same type and code.
                        foreach (PCProjectItemInfoView item in tree.GetImmediateChildren(parentIdentity))
                        {
                            // Only the first match is used; a second child with the same type and
                            // code under this parent would also be matched to it.
                            if (item.PCProjectItemType == itemType && item.Code == itemId)
                            {//what makes a level unique, its type AND code, i.e. incase another top-level child has the same code for a different type
                                initialChildItem = item;
                                break;
                            }
                        }
                        switch (itemType)
                        {
                            case PCProjectItemTypeEnum.CostGroup:
                                CreateUpdatePhase(t, coordinator, tree, initialChildItem, parentIdentity, seq++, childDepth);
                                break;
                            case PCProjectItemTypeEnum.CostItem:
                                CreateUpdateItem(t, coordinator, tree, initialChildItem, parentIdentity, seq++);
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Restores the iterator to the parent node even when a child throws, so that the
                // caller's own Read loop carries on at the right level.
                if (bMovedDown)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// A cost item with no existing match is created from the catalogue cost item fetched by
        /// Code and added under parentIdentity at the given sequence. A matched one is reused as
        /// stored. Either way the same fields, nominal codes, pricing rules and analysis values are
        /// then set from the transaction.
        /// </summary>
        private void CreateUpdateItem(Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, PCProjectItemInfoView childItem, string parentIdentity, int sequence)
        {
            PCProjectCostItem item = null;
            if (childItem == null)
            {
                PCCostItem costItem = PCCostItemFactory.Factory.FetchWithCode(transaction.GetFieldValues("Code"));
                item = PCProjectCostItemFactory.Factory.CreateNew(costItem);
                tree.AddNode(item, parentIdentity, sequence);
            }
            else
            {
                item = (PCProjectCostItem)childItem.PCProjectItem;
            }
            _sageWrap.SetField(item, "Title", transaction);
            _sageWrap.SetField(item, "Description", transaction);
            _sageWrap.SetField(item, "OverrideSubItemRevenueBudgets", transaction);
            _sageWrap.SetFieldDecimal(item, "BudgetCostQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(item, "BudgetCostValue", transaction, 2);
            _sageWrap.SetFieldDecimal(item, "UnitCost", transaction, 2);
            _sageWrap.SetFieldDecimal(item, "UpliftRate", transaction, 2);
            SetNominalCode(item, "DefaultExpenseNominalCode", transaction);
            SetNominalCode(item, "DefaultRevenueNominalCode", transaction);
            SetNominalCode(item, "DefaultWIPNominalCode", transaction);
            SetRule(item, "TimesheetPricingRuleID", transaction);
            SetRule(item, "OtherCostsPricingRuleID", transaction);
            SetRule(item, "StockIssuesPricingRuleID", transaction);
            AddAnalysisFields(transaction, item.AnalysisFieldSelections);

        }

        /// <summary>
        /// GetValueNullReturn yields null when the field is absent, and the "as string" cast also
        /// yields null for a non-string value. That null is passed on to CreateNonimalSpec.
        /// </summary>
        private void SetNominalCode(PCProjectCostItem projectCostItem, string fieldNameToSet, Transaction transaction)
        {
            _sageWrap.SetField(projectCostItem, fieldNameToSet, _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn(fieldNameToSet) as string));
        }

        /// <summary>
        /// Sets a pricing-rule ID from a rule name. It is a no-op when the field is absent or
        /// unset. When no rule matches by name and kind, the item's existing value is kept.
        /// </summary>
        private void SetRule(PCProjectCostItem projectCostItem, string fieldNameToSet, Transaction transaction)
        {
            if (!transaction.HasField(fieldNameToSet) || !transaction.IsFieldSet(fieldNameToSet))
                return;
            string ruleToLookForInCollection = string.Empty;
            // Maps each pricing-rule field to the boolean property that marks a rule as usable for
            // that kind of cost. For example, "TimesheetPricingRuleID" only accepts a rule whose
            // IsTime is true.
            switch (fieldNameToSet)
            {
                case "TimesheetPricingRuleID":
                    ruleToLookForInCollection = "IsTime";
                    break;
                case "OtherCostsPricingRuleID":
                    ruleToLookForInCollection = "IsOther";
                    break;
                case "StockIssuesPricingRuleID":
                    ruleToLookForInCollection = "IsStock";
                    break;
            }
            foreach (PriceModifier priceModifier in PCTimeMaterialsPriceRulesFactory.Factory.CreateNew())
            {
                // The first rule that matches on both name and kind wins; later rules with the
                // same name are not checked.
                if (transaction.GetFieldValues(fieldNameToSet) == priceModifier.RuleName && GetPropertyValue<bool>(priceModifier, ruleToLookForInCollection))
                {
                    _sageWrap.SetField(projectCostItem, fieldNameToSet, priceModifier.PriceModifierID);
                    break;
                }
            }
        }

        /// <summary>
        /// Reads a public property by name through reflection and converts it to T.
        /// </summary>
        private T GetPropertyValue<T>(object obj, string propertyName)
        {
            return Converter.ConvertTo<T>(obj.GetType().GetProperty(propertyName).GetValue(obj));
        }

        /// <summary>
        /// A new cost group is created from the catalogue group fetched by Code, and AddNode
        /// returns its identity. When an existing group is matched, createdIdentity stays empty.
        /// Field setting, analysis values and the customer contract are then applied the same way
        /// as at root level.
        /// </summary>
        private void CreateUpdatePhase(Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, PCProjectItemInfoView childItem, string parentIdentity, int sequence, int childDepth)
        {
            string createdIdentity = string.Empty;
            PCProjectItem item = null;
            if (childItem == null)
            {
                PCCostGroup costGroup = PCCostGroupFactory.Factory.FetchWithCode(transaction.GetFieldValues("Code"));
                item = PCProjectCostGroupFactory.Factory.CreateNew(costGroup);
                createdIdentity = tree.AddNode(item, parentIdentity, 0);
            }
            else
            {
                item = childItem.PCProjectItem;
            }
            _sageWrap.SetField(item, "Title", transaction);
            _sageWrap.SetField(item, "Description", transaction);
            _sageWrap.SetField(item, "OverrideSubItemRevenueBudgets", transaction);
            _sageWrap.SetFieldDecimal(item, "BudgetCostQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(item, "BudgetCostValue", transaction, 2);
            AddAnalysisFields(transaction, item.AnalysisFieldSelections);
            AddDefaultCustomer(transaction, coordinator, item);
            // Depth grows by one per nested cost group, e.g. a group read from "Child2" looks for
            // its own children under "Child3".
            AddChildren(coordinator, tree, transaction, createdIdentity, childDepth += 1); // recursive // createdIdentity will stay the same unless we create a node here
        }

        private void AddDefaultCustomer(Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectItem projectItem)
        {
            // Runs only when a Customer value is supplied; otherwise the item's billing contracts
            // are left untouched.
            if (transaction.HasField("Customer") && transaction.IsFieldSet("Customer"))
            {
                // dummy / transient field
                // get all the billing contracts , Project fields
                string customerCode = (string)transaction.GetFieldValues("Customer");
                // Saves the tree before the billing contract is read or created, so a project with
                // a customer is written once here and again at the end of CreateEntry.
                coordinator.UpdateExcludingAttachments();
                // we can only have 1 associated SLAccount with a Project and therefore are billing contract in the root system
                BillingContract billingContract = projectItem.BillingContracts.First;
                // A new contract links the customer, the item's parent project and the first unit
                // of measure in the list. An existing contract must already belong to the same
                // customer reference, or Check throws Sage200ImportException naming the current
                // and requested references.
                if (billingContract == null)
                {
                    billingContract = BillingContractFactory.Factory.CreateNew();
                    billingContract.Customer = _sageWrap.GetCustomerByRef(customerCode);
                    billingContract.Project = projectItem.ParentProject;
                    billingContract.UnitOfMeasure = PCUnitOfMeasuresFactory.Factory.CreateNew().First;
                    projectItem.BillingContracts.Add(billingContract);
                }
                else
                {
                    ExceptionExtensions.Check<Sage200ImportException>(billingContract.Customer.Reference == customerCode,
                            Sage200Rsrc.PC_PROJ_CUST_UPDATE_ERR, billingContract.Customer.Reference, customerCode);
                }
                // Contract properties come from transaction fields prefixed "Customer-", e.g. the
                // "Customer-Quantity" field sets Quantity.
                _sageWrap.SetField(billingContract, "Quantity", transaction, "Customer-Quantity");
                _sageWrap.SetField(billingContract, "UnitPrice", transaction, "Customer-UnitPrice");
                // need to mod Transform when unit of measure isnt in object store
                if (transaction.HasField("Customer-UnitOfMeasure"))
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Customer-UnitOfMeasure", "UnitOfMeasure", billingContract, PCUnitOfMeasuresFactory.Factory.CreateNew(), null, "Name", true);
                _sageWrap.SetField(billingContract, "PriceQuoted", transaction, "Customer-PriceQuoted");
                _sageWrap.SetField(billingContract, "SalesOrderNumber", transaction, "Customer-SalesOrderNumber");
                // Saves the contract itself; the coordinator update in CreateEntry covers the
                // tree.
                billingContract.Update();
            }
        }

        /// <summary>
        /// Each analysis field defined on the item is matched to a transaction field named
        /// "Analysis-" plus its name. For example, a field named "Region" reads "Analysis-Region".
        /// Fields with no such set value are left unchanged.
        /// </summary>
        private void AddAnalysisFields(Transaction transaction, PCAnalysisFieldSelections analysisFieldSelections)
        {
            if (analysisFieldSelections.IsEmpty)//analysis fields may not be required
                return;
            foreach (PCAnalysisFieldSelection analysisFieldSelection in analysisFieldSelections)
            {
                string fieldName = analysisFieldSelection.AnalysisFieldName;
                string transactionFldName = "Analysis-" + fieldName;
                if (transaction.HasField(transactionFldName) && transaction.IsFieldSet(transactionFldName))
                {
                    AddAnalysisField(transaction, analysisFieldSelection, transactionFldName);
                }
            }
        }

        private void AddAnalysisField(Transaction transaction, PCAnalysisFieldSelection pcAnalysisFieldSelection, string transactionFldName)
        {
            // The value is read and cast before the try, so a failure here is not turned into the
            // analysis-field error below.
            string valueToSetOn = (string)transaction.GetFieldValues(transactionFldName);
            try
            {
                // Fields that require a listed selection only accept an active value shown in the
                // list whose text matches exactly. With no match, the selection keeps its previous
                // value and no error is raised.
                if (pcAnalysisFieldSelection.SelectionMustAlwaysBeMade)
                {
                    PCAnalysisFieldValues pcAnalysisFieldValues = PCAnalysisFieldValuesFactory.Factory.FetchWithAnalysisFieldID(((PersistableBusinessObject)pcAnalysisFieldSelection.AnalysisField).PrimaryKey.GetDbKey());
                    pcAnalysisFieldValues.Query.Filters.Add(new Sage.ObjectStore.Filter("ShowValueInList", true));
                    pcAnalysisFieldValues.Query.Filters.Add(new Sage.ObjectStore.Filter("Active", true));
                    foreach (PCAnalysisFieldValue pcAnalysisFieldValue in pcAnalysisFieldValues)
                    {
                        if (pcAnalysisFieldValue.ValueAsText == valueToSetOn)
                        {
                            pcAnalysisFieldSelection.AnalysisFieldValue = pcAnalysisFieldValue;
                            break;
                        }
                    }
                }
                else
                {
                    // Free-entry fields convert the text to the field's type; account and stock
                    // types are looked up through the wrapper by reference or code. Any other type
                    // is left unchanged.
                    switch (pcAnalysisFieldSelection.AnalysisFieldType)
                    {
                        case PCAnalysisFieldTypeEnum.Date:
                            pcAnalysisFieldSelection.AnalysisFieldValue.DateValue = Converter.ConvertTo<DateTime>(valueToSetOn);
                            break;
                        case PCAnalysisFieldTypeEnum.Numeric:
                            pcAnalysisFieldSelection.AnalysisFieldValue.NumericValue = Converter.ConvertTo<decimal>(valueToSetOn);
                            break;
                        case PCAnalysisFieldTypeEnum.Text:
                            pcAnalysisFieldSelection.AnalysisFieldValue.TextValue = valueToSetOn;
                            break;
                        case PCAnalysisFieldTypeEnum.YesNo:
                            pcAnalysisFieldSelection.AnalysisFieldValue.YesNoValue = Converter.ConvertTo<bool>(valueToSetOn);
                            break;
                        case PCAnalysisFieldTypeEnum.CustomerAccount:
                            pcAnalysisFieldSelection.AnalysisFieldValue.SLCustomerAccount = _sageWrap.GetCustomerByRef(valueToSetOn);
                            break;
                        case PCAnalysisFieldTypeEnum.SupplierAccount:
                            pcAnalysisFieldSelection.AnalysisFieldValue.PLSupplierAccount = _sageWrap.GetSupplierByRef(valueToSetOn);
                            break;
                        case PCAnalysisFieldTypeEnum.StockItem:
                            pcAnalysisFieldSelection.AnalysisFieldValue.StockItem = _sageWrap.GetStockItemByCode(valueToSetOn);
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the lookup or conversion is replaced by one error naming the
                // transaction field, the value and the field type; the original exception is not
                // attached.
                throw new Sage200ImportException(string.Format(Sage200Rsrc.PC_PROJ_ANAL_CODE_COULD_NOT_UPDATE, transactionFldName, valueToSetOn, pcAnalysisFieldSelection.AnalysisFieldType.ToString()));
            }
        }

        /// <summary>
        /// The transaction argument is not used; only the global auto-generate setting is fetched.
        /// </summary>
        private void CacheTransactionFields(Transaction transaction)
        {
            _autoGenProjectNo = PCSettingFactory.Factory.Fetch().AutoGenerateProjectCodes;
        }

        private bool IsBooleanFieldSetTrue(Transaction transaction, string fieldId)
        {
            bool delTran = false;
            // True only when the field exists, is set and parses as a boolean true. For example
            // "True" or "true" give true, while "1" or "yes" fail to parse and give false.
            return transaction.HasField(fieldId) && transaction.IsFieldSet(fieldId) && bool.TryParse(transaction.GetFieldValues(fieldId).ToString(), out delTran) && delTran == true;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Setting obj to null clears only this method's local copy, not the caller's field.
        /// </summary>
        private void DisposeObj(System.IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// The finalizer passes false, which disposes nothing.
        /// </summary>
        ~PCProject1()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Disposing releases the API wrapper passed into Initialise; no other field is disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeObj(_sageWrap);
            }
        }
        #endregion
    }
}

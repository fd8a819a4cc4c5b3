/*
 * Imports Sage 200 project-costing projects from a transformed transaction stream, building or
 * updating one project hierarchy per top-level transaction. Initialise must be called first: it
 * stores the iterator, the wrapper and the insert, update and delete flags that CreateEntry uses
 * to choose its branch. CreateTransactions checks that the first transaction is a project, then
 * hands each one to CreateEntry. CreateEntry sets the root item and walks nested "ChildN" levels
 * through AddChildren, CreateUpdatePhase and CreateUpdateItem, all moving one shared iterator
 * cursor down and back up. Each project is saved and audited inside CreateEntry, so Post does
 * nothing.
 */
using System;
using Pelrobex.Connectors45.Sage200;
using Sage.Accounting.Common;
using Sage.Accounting.ProjectCosting;
using Sage.ObjectStore;
using Sage.Common.Collections.Generic;

namespace Pelrobex.Connectors45.Sage200
{
    /// <summary>
    /// Importer for project transactions; it also owns the wrapper passed to Initialise and
    /// disposes it when the importer is disposed.
    /// </summary>
    class PCProject1 : ISage200Import, IDisposable
    {
        /// <summary>
        /// The Sage 200 transaction id for a Project
        /// </summary>
        private const String SAGE200_PC_PROJECT = "Project";

        /// <summary>
        /// The format of the child hierarchy
        /// </summary>
        private const String SAGE200_CHILD_FMT = "Child{0}";

        /// <summary>
        /// Sage application taken from the wrapper in Initialise.
        /// </summary>
        private Sage.Accounting.Application _application;
        /// <summary>
        /// Decides in CreateEntry's catch whether a failed project is rethrown or skipped.
        /// </summary>
        private Pelrobex.Resources.eTransformErrorAction _errAction;
        /// <summary>
        /// Shared cursor over the transaction tree; CreateEntry, AddChildren and CreateEntry's
        /// finally block move it down and back up, so every MoveChild must be balanced by a
        /// MoveParent.
        /// </summary>
        private Pelrobex.Data.Transform.TransactionIterator _iterator;
        private Sage200APIWrapper _sageWrap;
        private string _transformId;
        private Pelrobex.Resources.eERPUpdateOperation _updateOperation;

        /// <summary>
        /// Read from the project-costing settings in CacheTransactionFields; when true, the
        /// transaction's Code is not copied onto new projects.
        /// </summary>
        private Boolean _autoGenProjectNo;
        /// <summary>
        /// The three flags are decoded from the bit-flag operation in Initialise, so any
        /// combination may be set at once.
        /// </summary>
        private bool _isUpdating = false;
        private bool _isInserting = false;
        private bool _isDeleting = false;

        /// <summary>
        /// Must run before CreateTransactions, since every other member reads the fields set here.
        /// </summary>
        void ISage200Import.Initialise(string transformId, Pelrobex.Data.Transform.TransactionIterator iterator, Pelrobex.Resources.eERPUpdateOperation updateOperation, Pelrobex.Resources.eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
        {
            _transformId = transformId;
            _iterator = iterator;
            _errAction = errorAction;
            _updateOperation = updateOperation;
            _sageWrap = wrapper;

            _application = wrapper.Application;

            // Each flag is tested bitwise, so for example an operation holding both Insert and
            // Update sets both _isInserting and _isUpdating.
            if ((_updateOperation & Pelrobex.Resources.eERPUpdateOperation.Update) == Pelrobex.Resources.eERPUpdateOperation.Update)
                _isUpdating = true;

            if ((_updateOperation & Pelrobex.Resources.eERPUpdateOperation.Insert) == Pelrobex.Resources.eERPUpdateOperation.Insert)
                _isInserting = true;

            if ((_updateOperation & Pelrobex.Resources.eERPUpdateOperation.Delete) == Pelrobex.Resources.eERPUpdateOperation.Delete)
                _isDeleting = true;
        }

        /// <summary>
        /// Always false, so this import is not treated as a print job.
        /// </summary>
        bool ISage200Import.IsPrintJob
        {
            get { return false; }
        }

        /// <summary>
        /// Processes every transaction the iterator yields. An empty iterator skips the project
        /// check and the loop simply reads nothing.
        /// </summary>
        void ISage200Import.CreateTransactions()
        {
            // Cache the project transaction top level data
            if (!_iterator.EOF)
            {
                // The first transaction is inspected for its id before the main loop reads the
                // stream.
                _iterator.MoveFirst();

                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

                var transactionId = transaction.TransactionId;

                // The cached setting is read before the id check, so it is loaded even when the
                // check then throws.
                CacheTransactionFields(transaction);

                // This transaction must be marked as a project
                if (transactionId != SAGE200_PC_PROJECT)
                    throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, transactionId, SAGE200_PC_PROJECT));
            }

            // Running count of processed transactions, passed by reference to MemoryManager after
            // each entry.
            int counter = 0;

            while (_iterator.Read())
            {
                Pelrobex.Data.Transform.Transaction transaction = _iterator.Item();

                // OnProcess is logged before CreateEntry, so a transaction is audited as processed
                // even if its import then fails and is skipped.
                _sageWrap.AuditController.OnProcess(_transformId, transaction);

                CreateEntry(transaction);

                ++counter;

                MemoryManager.UpdateReleaseMemory(ref counter);
            }
        }

        /// <summary>
        /// Nothing to commit here because CreateEntry saves each project as it goes.
        /// </summary>
        void ISage200Import.Post()
        { }

        /// <summary>
        /// Finds or creates one project tree, fills its root item and children, saves it and writes
        /// audit entries. Branch choice, worked through: with Insert and Update both set and Code
        /// given, no match gives an insert and a match gives an update. With only Insert set and a
        /// match found, neither branch applies and the method returns without changes. Errors are
        /// logged and then rethrown or swallowed according to _errAction.
        /// </summary>
        private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
        {
            var hierarchyTree = default(ProjectHierarchyTreeCoordinator);
            var pcProject = default(PCProject);
            var treeLevel = default(PCProjectLevel);
            var item = default(PCProjectItem);
            var countNew = false;

            try
            {
                // The root collection is only filtered when Code is present and set; without a
                // code it is never searched, and the insert branch is taken instead.
                var pcProjectRoots = new Sage.Accounting.PersistentPCProjectRootStatusVws();
                var transactionHasFieldToLook4 = transaction.HasField("Code") && transaction.IsFieldSet("Code");

                if (transactionHasFieldToLook4)
                {
                    var filterQuery = new Query();
                    filterQuery.Filters.Add(new Filter("Code", Sage.Common.Data.FilterOperator.Equal, transaction.GetValue("Code")));
                    pcProjectRoots.Find(filterQuery);
                }

                //create the hierarchy factory
                hierarchyTree = ProjectHierarchyTreeCoordinatorFactory.Factory.CreateNew(PCProjectTreeFactory.Factory.CreateNew());

                // Create a new root project item when inserting, and add it to the tree, or
                // If updating, find the matching tree and load it.
                if (_isInserting && (pcProjectRoots.IsEmpty || !transactionHasFieldToLook4))
                {
                    // A new project is created at the first project level and added as the root
                    // node with an empty parent identity.
                    treeLevel = PCProjectLevelsFactory.Factory.CreateNew().First;
                    pcProject = PCProjectFactory.Factory.CreateNew(treeLevel);

                    // set the code unless it is auto generated
                    if (!_autoGenProjectNo)
                        _sageWrap.SetField(pcProject, "Code", transaction);

                    hierarchyTree.PCProjectTree.AddNode(pcProject, string.Empty, 0);

                    // Records that this entry was an insert, so the insert audit is written
                    // instead of the update audit after saving.
                    countNew = true;
                }
                else if (_isUpdating && !pcProjectRoots.IsEmpty && transactionHasFieldToLook4)
                {
                    // Loads the existing tree from the first matching root's project item key; the
                    // second argument is passed as true.
                    hierarchyTree.PCProjectTree.LoadTree(new Sage.Common.Data.DbKey(pcProjectRoots.First.PCProjectItem), true);
                }
                else
                {
                    // Cannot update or insert, so just exit without changes.
                    return;
                }

                // The same root item is used in both branches, so the field setting below applies
                // to new and existing projects alike.
                item = hierarchyTree.PCProjectTree.RootProjectItem.PCProjectItem;

                _sageWrap.SetField(item, "Title", transaction);
                _sageWrap.SetField(item, "Description", transaction);
                _sageWrap.SetField(item, "OverrideSubItemRevenueBudgets", transaction);
                // Decimal places passed to the wrapper: five for quantity, two for value, and the
                // same pair is used on phases and cost items.
                _sageWrap.SetFieldDecimal(item, "BudgetCostQuantity", transaction, 5);
                _sageWrap.SetFieldDecimal(item, "BudgetCostValue", transaction, 2);
                AddAnalysisFields(transaction, item.AnalysisFieldSelections);
                // May save the tree early and throw if the existing billing customer differs from
                // the one supplied.
                AddDefaultCustomer(transaction, hierarchyTree, item);

                // Lets add the Project Hierarchy
                AddChildren(hierarchyTree, hierarchyTree.PCProjectTree, transaction, hierarchyTree.PCProjectTree.RootProjectItemUniqueIdentity, 1);

                // Audit a delete request once all field updates are done.
                if (this._isDeleting && IsBooleanFieldSetTrue(transaction, Resources.GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
                    _sageWrap.AuditController.OnDelete(_transformId, transaction);

                // persist
                hierarchyTree.UpdateExcludingAttachments();

                // The transformation may have been configured to hold the automatically
                // generated document number
                if (transaction.HasField("Code"))
                    transaction.SetFieldValue("Code", item.Code, true); // Overwrite

                // Log audit only if everything processed successfully
                if (countNew)
                    _sageWrap.AuditController.OnInsert(_transformId, transaction);
                else
                    _sageWrap.AuditController.OnUpdate(_transformId, transaction);
            }
            catch (Exception e)
            {
                // Every failure is logged with the transaction first; only the RollBack action
                // then rethrows.
                _sageWrap.LogError(transaction, e, Sage200Rsrc.PC_PROJ_IMP_ERR);

                switch (_errAction)
                {
                    case Resources.eTransformErrorAction.RollBack:
                        throw;

                    // Any other action, including unlisted values, swallows the error so the next
                    // transaction is processed.
                    default:
                    case Resources.eTransformErrorAction.SkipAndContinue:
                    case Resources.eTransformErrorAction.RollBackAndContinue:
                        break;
                }
            }
            finally
            {
                // retract back one node.  will only work once as the top level doesn't have a parent
                if (_iterator.Item().TransactionId != SAGE200_PC_PROJECT)
                    _iterator.MoveParent();

                // This block also runs on the early return, so a loaded tree is always unlocked
                // and disposed.
                if (hierarchyTree != null)
                {
                    hierarchyTree.PCProjectTree.UnlockTree();

                    if (hierarchyTree != null)
                        hierarchyTree.Dispose();
                }
            }
        }

        /// <summary>
        /// Processes the children at level "Child{childDepth}" under the node parentIdentity, e.g.
        /// depth 1 reads "Child1" under the root and a phase found there reads "Child2" beneath
        /// itself.
        /// </summary>
        private void AddChildren(ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, Pelrobex.Data.Transform.Transaction parentTransaction, string parentIdentity, int childDepth)
        {
            var childNodesVisited = false;

            try
            {
                // MoveChild moves the shared cursor down; if there is no such level, nothing is
                // read and the cursor is left where it was.
                if (_iterator.MoveChild(string.Format(SAGE200_CHILD_FMT, childDepth)))
                {
                    childNodesVisited = true;
                    var childrenCounter = 0;

                    // Read advances through the siblings at this level until they run out.
                    while (_iterator.Read())
                    {
                        var childTrans = _iterator.Item();
                        // Both values must be present on every child, as GetValue is called
                        // without checking that the field exists first.
                        var typeValue = childTrans.GetValue<PCProjectItemTypeEnum>("PCProjectItemTypeID");
                        var itemCode = childTrans.GetValue<string>("Code");
                        // An existing child matches only when both its item type and its code
                        // equal the transaction's, and the first match among the parent's
                        // immediate children wins.
                        var existingItem = default(PCProjectItemInfoView);

                        // try and find the existing project item
                        foreach (PCProjectItemInfoView projectItem in tree.GetImmediateChildren(parentIdentity))
                            if (projectItem.PCProjectItemType == typeValue && projectItem.Code == itemCode)
                            {
                                existingItem = projectItem;
                                break;
                            }

                        // Only phases and cost items are handled; children of any other type are
                        // read and then ignored.
                        switch (typeValue)
                        {
                            case PCProjectItemTypeEnum.Phase:
                                // childrenCounter gives each handled child a sequence number in
                                // order of reading: 0, 1, 2 and so on.
                                CreateUpdatePhase(childTrans, coordinator, tree, existingItem, parentIdentity, childrenCounter++, childDepth);
                                break;

                            case PCProjectItemTypeEnum.CostItem:
                                CreateUpdateItem(childTrans, coordinator, tree, existingItem, parentIdentity, childrenCounter++);
                                break;
                        }
                    }
                }
            }
            finally
            {
                // Moves back up only if MoveChild succeeded, so the cursor ends on the parent
                // level even when a child throws.
                if (childNodesVisited)
                    _iterator.MoveParent();
            }
        }

        /// <summary>
        /// Creates a cost item under parentIdentity, or updates the matched existing one, then
        /// copies its fields from the transaction.
        /// </summary>
        private void CreateUpdateItem(Pelrobex.Data.Transform.Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, PCProjectItemInfoView childItem, String parentIdentity, int sequence)
        {
            var pcCostItem = default(PCProjectCostItem);

            if (childItem == null)
            {
                // A new cost item is based on the cost item record fetched by the transaction's
                // Code.
                var charGrp = PCCostItemFactory.Factory.FetchWithCode(transaction.GetValue<string>("Code"));

                pcCostItem = PCProjectCostItemFactory.Factory.CreateNew(charGrp);

                // Inserted at the given sequence, keeping the order the children were read in.
                tree.AddNode(pcCostItem, parentIdentity, sequence); 
            }
            else
                pcCostItem = (PCProjectCostItem)childItem.PCProjectItem;

            _sageWrap.SetField(pcCostItem, "Title", transaction);
            _sageWrap.SetField(pcCostItem, "Description", transaction);
            _sageWrap.SetField(pcCostItem, "OverrideSubItemRevenueBudgets", transaction);
            _sageWrap.SetFieldDecimal(pcCostItem, "BudgetCostQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(pcCostItem, "BudgetCostValue", transaction, 2);
            _sageWrap.SetFieldDecimal(pcCostItem, "UnitCost", transaction, 2);
            _sageWrap.SetFieldDecimal(pcCostItem, "UpliftRate", transaction, 2);
            // Nominal codes are always passed through the wrapper, with a null code string when
            // the field is absent.
            SetNominalCode(pcCostItem, "DefaultExpenseNominalCode", transaction);
            SetNominalCode(pcCostItem, "DefaultRevenueNominalCode", transaction);
            SetNominalCode(pcCostItem, "DefaultWIPNominalCode", transaction);
            // Rules are looked up by name; an unset or unmatched rule field leaves the item's
            // current rule alone.
            SetRule(pcCostItem, "TimesheetPricingRuleID", transaction);
            SetRule(pcCostItem, "OtherCostsPricingRuleID", transaction);
            SetRule(pcCostItem, "StockIssuesPricingRuleID", transaction);
            AddAnalysisFields(transaction, pcCostItem.AnalysisFieldSelections);
        }

        private void SetNominalCode(PCProjectCostItem projectCostItem, string fieldNameToSet, Pelrobex.Data.Transform.Transaction transaction)
        {
            // The field value is cast with as, so a non-string value becomes null before the
            // nominal spec is built.
            _sageWrap.SetField(projectCostItem, fieldNameToSet, _sageWrap.CreateNonimalSpec(transaction.GetValueNullReturn(fieldNameToSet) as string));
        }

        /// <summary>
        /// Sets a pricing rule id by finding the rule whose name matches the transaction value and
        /// that applies to this kind of cost.
        /// </summary>
        private void SetRule(PCProjectCostItem projectCostItem, string fieldNameToSet, Pelrobex.Data.Transform.Transaction transaction)
        {
            if (!transaction.HasField(fieldNameToSet) || !transaction.IsFieldSet(fieldNameToSet))
                return;

            // Maps each rule field to the boolean property on PriceModifier that marks which cost
            // type a rule applies to, e.g. StockIssuesPricingRuleID checks IsStock.
            string contribCondition = string.Empty;

            switch (fieldNameToSet)
            {
                case "TimesheetPricingRuleID": contribCondition = "IsTime"; break;
                case "OtherCostsPricingRuleID": contribCondition = "IsOther"; break;
                case "StockIssuesPricingRuleID": contribCondition = "IsStock"; break;
            } 
            

            // Scans every time-and-materials rule; the first one matching both name and cost type
            // is used and the method returns.
            foreach (PriceModifier pcTAndMPricingRule in PCTimeMaterialsPriceRulesFactory.Factory.CreateNew())
            {
                if (transaction.GetValue<string>(fieldNameToSet) == pcTAndMPricingRule.RuleName && GetPropertyValue<bool>(pcTAndMPricingRule, contribCondition))
                {
                    _sageWrap.SetField(projectCostItem, fieldNameToSet, pcTAndMPricingRule.PriceModifierID);
                    return;
                }
            }
        }

        /// <summary>
        /// Reads a public property by name through reflection and converts it to T with the shared
        /// converter.
        /// </summary>
        private T GetPropertyValue<T>(object obj, string propertyName)
        {
            return Pelrobex.Utils.Converter.ConvertTo<T>(obj.GetType().GetProperty(propertyName).GetValue(obj));
        }

        /// <summary>
        /// Creates or updates a phase under parentIdentity and then recurses into its own children
        /// one level deeper.
        /// </summary>
        private void CreateUpdatePhase(Pelrobex.Data.Transform.Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectTree tree, PCProjectItemInfoView childItem, String parentIdentity, int sequence, int childDepth)
        {
            var pcGroup = default(PCProjectItem);
            var nodeId = string.Empty;

            if (childItem == null)
            {
                // A new phase is based on the cost group fetched by the transaction's Code.
                var cosGrp = PCCostGroupFactory.Factory.FetchWithCode(transaction.GetValue<string>("Code"));

                pcGroup = PCProjectCostGroupFactory.Factory.CreateNew(cosGrp);

                // nodeId is taken only from AddNode, so it is the identity passed to the recursive
                // AddChildren.
                nodeId = tree.AddNode(pcGroup, parentIdentity, 0);
            }
            else
                pcGroup = childItem.PCProjectItem;

            _sageWrap.SetField(pcGroup, "Title", transaction);
            _sageWrap.SetField(pcGroup, "Description", transaction);
            _sageWrap.SetField(pcGroup, "OverrideSubItemRevenueBudgets", transaction);
            _sageWrap.SetFieldDecimal(pcGroup, "BudgetCostQuantity", transaction, 5);
            _sageWrap.SetFieldDecimal(pcGroup, "BudgetCostValue", transaction, 2);
            AddAnalysisFields(transaction, pcGroup.AnalysisFieldSelections);
            AddDefaultCustomer(transaction, coordinator, pcGroup);

            // The pre-increment makes the child level one deeper than this phase's own level.
            AddChildren(coordinator, tree, transaction, nodeId, ++childDepth);
        }

        /// <summary>
        /// Attaches or updates a billing contract for the customer named in "Customer". The related
        /// "Customer-" fields are handled only when Customer itself is present and set.
        /// </summary>
        private void AddDefaultCustomer(Pelrobex.Data.Transform.Transaction transaction, ProjectHierarchyTreeCoordinator coordinator, PCProjectItem projectItem)
        {
            if (transaction.HasField("Customer") && transaction.IsFieldSet("Customer"))
            {
                var acctRef = transaction.GetValue<string>("Customer");

                // The tree is saved here, before its billing contracts are read or changed.
                coordinator.UpdateExcludingAttachments();

                // Only the first billing contract is considered; when there is none, a new one is
                // built with the customer, the item's parent project and the first unit of
                // measure.
                var billingFactory = projectItem.BillingContracts.First;

                if (billingFactory == null)
                {
                    billingFactory = Sage.Accounting.ProjectCosting.Billing.BillingContractFactory.Factory.CreateNew();
                    billingFactory.Customer = _sageWrap.GetCustomerByRef(acctRef);
                    billingFactory.Project = projectItem.ParentProject;
                    billingFactory.UnitOfMeasure = PCUnitOfMeasuresFactory.Factory.CreateNew().First;
                    projectItem.BillingContracts.Add(billingFactory);
                }
                else
                    if (billingFactory.Customer.Reference != acctRef)
                        throw new Sage200ImportException(string.Format(Sage200Rsrc.PC_PROJ_CUST_UPDATE_ERR, billingFactory.Customer.Reference, acctRef));

                // set/update additional fields
                _sageWrap.SetField(billingFactory, "Quantity", transaction, "Customer-Quantity");
                // The optional fields map to the "Customer-" names, e.g. "Customer-UnitPrice" sets
                // UnitPrice.
                _sageWrap.SetField(billingFactory, "UnitPrice", transaction, "Customer-UnitPrice");

                // The unit of measure is looked up by Name among all units, and only when the
                // field exists on the transaction.
                if (transaction.HasField("Customer-UnitOfMeasure"))
                    _sageWrap.SetFieldForeignKeyObject(transaction, "Customer-UnitOfMeasure", "UnitOfMeasure",
                        billingFactory, PCUnitOfMeasuresFactory.Factory.CreateNew(), null, "Name", true);

                _sageWrap.SetField(billingFactory, "PriceQuoted", transaction, "Customer-PriceQuoted");
                _sageWrap.SetField(billingFactory, "SalesOrderNumber", transaction, "Customer-SalesOrderNumber");
                // The contract is saved on its own, apart from the tree.
                billingFactory.Update();
            }
        }

        /// <summary>
        /// Fills analysis selections from transaction fields named "Analysis-" plus the analysis
        /// field name. For a field named Region, the value comes from "Analysis-Region".
        /// </summary>
        private void AddAnalysisFields(Pelrobex.Data.Transform.Transaction transaction, PCAnalysisFieldSelections analysisFieldSelections)
        {
            // Items without analysis selections are left untouched.
            if (analysisFieldSelections.IsEmpty)
                return;

            // loop through the selection config and check if the transaction has the key field, and process if is
            foreach (PCAnalysisFieldSelection item in analysisFieldSelections)
            {
                var analysisFieldName = item.AnalysisFieldName;
                // Despite its name, this holds the field name to look up, not a flag.
                var transactionHasFieldToLook4 = "Analysis-" + analysisFieldName;

                if (transaction.HasField(transactionHasFieldToLook4) && transaction.IsFieldSet(transactionHasFieldToLook4))
                    AddAnalysisField(transaction, item, transactionHasFieldToLook4);
            }
        }

        /// <summary>
        /// Writes one analysis value. Any failure is rethrown as a Sage200ImportException naming
        /// the field, the value and the analysis type.
        /// </summary>
        private void AddAnalysisField(Pelrobex.Data.Transform.Transaction transaction, PCAnalysisFieldSelection pcAnalysisFieldSelection, string transactionFldName)
        {
            var valueToLookFor = transaction.GetValue<string>(transactionFldName);

            try
            {
                // Mandatory selections must take one of the predefined values, so the text is
                // matched against the listed, active values rather than stored directly.
                if (pcAnalysisFieldSelection.SelectionMustAlwaysBeMade)
                {
                    var items = PCAnalysisFieldValuesFactory.Factory.FetchWithAnalysisFieldID(pcAnalysisFieldSelection.AnalysisField.PrimaryKey.GetDbKey());
                    items.Query.Filters.Add(new Filter("ShowValueInList", true));
                    items.Query.Filters.Add(new Filter("Active", true));

                    // The first value whose text equals the input is chosen. If none matches,
                    // nothing is set and no error is raised.
                    foreach (PCAnalysisFieldValue item in items)
                        if (item.ValueAsText == valueToLookFor)
                        {
                            pcAnalysisFieldSelection.AnalysisFieldValue = item;
                            return;
                        }
                }
                else
                {
                    // Free-entry selections convert the text to the field's type. Customer,
                    // supplier and stock types are resolved through the wrapper by reference or
                    // code.
                    switch (pcAnalysisFieldSelection.AnalysisFieldType)
                    {
                        case PCAnalysisFieldTypeEnum.DateTime:
                            pcAnalysisFieldSelection.AnalysisFieldValue.DateValue = Pelrobex.Utils.Converter.ConvertTo<DateTime>(valueToLookFor);
                            break;

                        case PCAnalysisFieldTypeEnum.Number:
                            pcAnalysisFieldSelection.AnalysisFieldValue.NumericValue = Pelrobex.Utils.Converter.ConvertTo<decimal>(valueToLookFor);
                            break;

                        case PCAnalysisFieldTypeEnum.Text:
                            pcAnalysisFieldSelection.AnalysisFieldValue.TextValue = valueToLookFor;
                            break;

                        case PCAnalysisFieldTypeEnum.YesNo:
                            pcAnalysisFieldSelection.AnalysisFieldValue.YesNoValue = Pelrobex.Utils.Converter.ConvertTo<bool>(valueToLookFor);
                            break;

                        case PCAnalysisFieldTypeEnum.SLCustomer:
                            pcAnalysisFieldSelection.AnalysisFieldValue.SLCustomerAccount = _sageWrap.GetCustomerByRef(valueToLookFor);
                            break;

                        case PCAnalysisFieldTypeEnum.PLSupplier:
                            pcAnalysisFieldSelection.AnalysisFieldValue.PLSupplierAccount = _sageWrap.GetSupplierByRef(valueToLookFor);
                            break;

                        case PCAnalysisFieldTypeEnum.StockItem:
                            pcAnalysisFieldSelection.AnalysisFieldValue.StockItem = _sageWrap.GetStockItemByCode(valueToLookFor);
                            break;
                    }
                }
            }
            catch (Exception) { throw new Sage200ImportException(string.Format(Sage200Rsrc.PC_PROJ_ANAL_CODE_COULD_NOT_UPDATE, transactionFldName, valueToLookFor, pcAnalysisFieldSelection.AnalysisFieldType.ToString())); }
        }

        /// <summary>
        /// Ignores the transaction and reads only the auto-generate project codes setting.
        /// </summary>
        private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
        {
            _autoGenProjectNo = PCSettingFactory.Factory.Fetch().AutoGenerateProjectCodes;
        }

        /// <summary>
        /// True only when the field exists, is set and its text parses as a boolean true, e.g.
        /// "True" gives true while "1" or "yes" give false.
        /// </summary>
        private Boolean IsBooleanFieldSetTrue(Pelrobex.Data.Transform.Transaction transaction, String fieldId)
        {
            bool isTrue = false;

            return
                transaction.HasField(fieldId) &&
                transaction.IsFieldSet(fieldId) &&
                Boolean.TryParse(transaction.GetValue(fieldId).ToString(), out isTrue) &&
                isTrue;
        }

        /// <summary>
        /// Disposes the object when it is not null.
        /// </summary>
        private void DisposeObj(IDisposable obj)
        {
            if (obj != null)
            {
                obj.Dispose();
                obj = null;
            }
        }

        /// <summary>
        /// Garbage collector
        /// </summary>
        ~PCProject1()
        {
            // The finalizer passes false, so the wrapper is not touched during finalization.
            Dispose(false);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Disposes the wrapper and stops the finalizer from running afterwards.
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose called by garboage collector
        /// </summary>
        /// <param name="disposing">True if using to dispose</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the wrapper given to Initialise, so callers must
            // not use it after this importer is disposed.
            if (disposing)
            {
                // Destory any resources

                DisposeObj(_sageWrap);
            }
        }
    }
}

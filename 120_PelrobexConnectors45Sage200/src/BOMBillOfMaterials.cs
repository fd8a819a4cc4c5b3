/*
 * Imports bill-of-materials records into Sage 200 Manufacturing from a hierarchical transaction
 * iterator. The iterator holds one header row per BOM, with component, operation and drawing rows
 * nested under it. CreateTransactions walks the top-level rows and hands each to CreateEntry,
 * which fetches or creates the BomRecord, applies header fields, descends into each child node and
 * saves with Update. Operation lines go one level deeper, to resource, subcontract supplier and
 * operation component rows, each matched to an existing entry or created. Every method shares the
 * one iterator cursor, so each MoveChild must be balanced by MoveParent, including after a
 * failure, and Initialise must run first.
 */
using Pelrobex.Connectors45.Sage200.Common;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Sage.Accounting;
using Sage.Accounting.Common;
using Sage.Accounting.Contracts;
using Sage.Accounting.Financials;
using Sage.Accounting.Financials.Factories;
using Sage.Accounting.NominalLedger;
using Sage.Accounting.People.Factories;
using Sage.Accounting.ProjectCosting;
using Sage.Accounting.ProjectCosting.CostTransaction;
using Sage.Accounting.Stock;
using Sage.Accounting.Stock.Factories;
using Sage.Accounting.TimesheetAndExpenses;
using Sage.Manufacturing.AccountsBusinessObjects.Factories;
using Sage.Manufacturing.BusinessObjects;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials;
using Sage.Manufacturing.BusinessObjects.BillOfMaterials.Factories;
using Sage.Manufacturing.BusinessObjects.Operations;
using Sage.Manufacturing.BusinessObjects.Operations.Factories;
using Sage.Manufacturing.BusinessObjects.Stock.Factories;
using Sage.Manufacturing.BusinessObjects.SystemManager.Factories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Connectors45.Sage200
{
	/// <summary>
	/// One instance handles one import run; Initialise supplies the iterator, wrapper and mode
	/// flags that every other member reads, and disposing the instance disposes that wrapper.
	/// </summary>
	internal class BOMBillOfMaterials : ISage200Import, IDisposable
	{
		#region interface members

		/// <summary>
		/// The three mode flags are read bit by bit from the update operation, so they can combine;
		/// for example New | Update sets _isInserting and _isUpdating but leaves _isDeleting false.
		/// </summary>
		void ISage200Import.Initialise(string transformId, TransactionIterator iterator, eERPUpdateOperation updateOperation, eTransformErrorAction errorAction, Sage200APIWrapper wrapper)
		{
			_transformId = transformId;
			_iterator = iterator;
			_errAction = errorAction;
			_updateOperation = updateOperation;
			_sageWrap = wrapper;
			_application = wrapper.Application;

			if ((_updateOperation & eERPUpdateOperation.Update) == eERPUpdateOperation.Update)
			{
				_isUpdating = true;
			}
			if ((_updateOperation & eERPUpdateOperation.New) == eERPUpdateOperation.New)
			{
				_isInserting = true;
			}
			if ((_updateOperation & eERPUpdateOperation.Delete) == eERPUpdateOperation.Delete)
			{
				_isDeleting = true;
			}
		}

		bool ISage200Import.IsPrintJob { get { return false; } }

		/// <summary>
		/// Checks that the first row is a BOM header, then feeds every top-level row to CreateEntry
		/// in order, auditing each row before it is processed.
		/// </summary>
		void ISage200Import.CreateTransactions()
		{
			int count;
			if (!_iterator.EOF)
			{
				_iterator.MoveFirst();
				Transaction transaction = _iterator.Item();
				string testId = transaction.TransactionId;

				// The version check is taken from this first row only, and the cached result is
				// reused for every later BOM in the run.
				CacheTransactionFields(transaction);

				// First record must be a BillOfMaterials
				if (testId != SAGE200_BOM_HDR)
				{
					throw new Exception(string.Format(Sage200Rsrc.INVALID_ENTRY_TRAN_ID, testId, SAGE200_BOM_HDR));
				}
			}

			// Start processing the ComponentParts
			count = 0;
			// Each Read advances through top-level rows; CreateEntry returns the cursor to header
			// level, so the next Read reaches the next BOM rather than one of its children.
			while (_iterator.Read())
			{
				Transaction transaction = _iterator.Item();

				// Perform audit 
				_sageWrap.AuditController.OnProcess(_transformId, transaction);

				CreateEntry(transaction);
				count++;

				MemoryManager.UpdateReleaseMemory(ref count);
			}
		}

		/// <summary>
		/// Each BOM is already saved inside CreateEntry by its Update call, so nothing is left for
		/// this step.
		/// </summary>
		void ISage200Import.Post() { }
		#endregion

		#region private methods
		/// <summary>
		/// Loads or creates one BomRecord from a header row and applies its child rows. Failures
		/// are logged and rethrown only when the error action is Abort. The finally block moves up
		/// one level whenever the cursor is left on a non-header row, which happens when a child
		/// method throws partway through a child loop.
		/// </summary>
		private void CreateEntry(Pelrobex.Data.Transform.Transaction transaction)
		{
			BomRecord bomRecord = null;
			bool isNew = false;
			try
			{
				string code = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;
				string version = string.Empty;

				// Without a version field on the first row, every BOM is fetched by stock code
				// alone.
				if(_tranHasVersion)
				{
					version = transaction.GetValueNullReturn(FIELD_VERSION_NO) as string;
				}

				// This exception is caught by the handler below, so with any error action other
				// than Abort the record is only logged and skipped.
				if (string.IsNullOrEmpty(code))
				{
					throw new Sage200ImportException(Sage200Rsrc.BOM_EMPTY_ITEM_CODE_ERR);
				}

				// A non-empty version selects that exact BOM version; otherwise the lookup uses
				// the stock code alone.
				if (!string.IsNullOrEmpty(code) && !string.IsNullOrEmpty(version))
				{
					bomRecord = BomRecordFactory.Factory.Fetch(code, version);
				}
				else if (!string.IsNullOrEmpty(code))
				{
					bomRecord = BomRecordFactory.Factory.Fetch(code);
				}

				// A missing record is created only in insert mode and skipped silently otherwise;
				// an existing one is deleted, updated or skipped according to the flags below.
				if (bomRecord == null)
				{
					if (_isInserting)
					{
						isNew = true;
						bomRecord = BomRecordFactory.Factory.CreateNew(code, true, true);
					}
					else
					{
						return;
					}
				}
				else
				{
					// Deleting needs both the Delete mode and a true delete flag on the row. With
					// New | Update and a flagged row, this test fails and the record is updated
					// instead.
					if (_isDeleting && IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
					{
						bomRecord.Delete();

						// Perform audit 
						_sageWrap.AuditController.OnDelete(_transformId, transaction);
						return;
					}
					else if (!_isUpdating)
					{
						return;
					}
				}

				_bomRecord = bomRecord;

				_sageWrap.SetField(bomRecord, "Reference", transaction);
				_sageWrap.SetField(bomRecord, "Description", transaction);
				_sageWrap.SetField(bomRecord, "ChangeReference", transaction);
				_sageWrap.SetField(bomRecord, "QualityStandard", transaction);
				_sageWrap.SetField(bomRecord, "BomVersion", transaction);
				_sageWrap.SetField(bomRecord, "IsOnHold", transaction);
				// The hold reason is applied only when IsOnHold is true after the previous call,
				// so IsOnHold must be set first.
				if (bomRecord.IsOnHold)
				{
					_sageWrap.SetFieldFromFactoryFetch(transaction, "BomReasonForHold", bomRecord, "BomReasonForHoldObject", BomReasonForHoldFactory.Factory, true);
				}

				_sageWrap.SetField(bomRecord, "EffectiveFromDate", transaction);
				_sageWrap.SetField(bomRecord, "EffectiveToDate", transaction);

				// Sub-record: BOM Component Lines
				if (_iterator.MoveChild(SAGE200_COMPONENT_LINE))
				{
					while (_iterator.Read())
					{
						AddBomComponentLines(bomRecord, _iterator.Item());
					}
					_iterator.MoveParent();
				}

				// Sub-record: BOM Operation Lines
				if (_iterator.MoveChild(SAGE200_OPERATION_LINE))
				{
					// Component lines are processed before operation lines so that operation
					// component rows can find the component lines they link to, including lines
					// added for this same record.
					while (_iterator.Read())
					{
						// The default build package's component collection is passed down so that
						// operation components can be matched by stock code against it.
						AddBomOperationsLines(bomRecord, _iterator.Item(), isNew, bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection);
					}
					_iterator.MoveParent();
				}

				// Sub-record: BOM Drawing Lines
				if (_iterator.MoveChild(SAGE200_DRAWING_LINE))
				{
					while (_iterator.Read())
					{
						AddBomDrawingsLines(bomRecord, _iterator.Item());
					}
					_iterator.MoveParent();
				}

				// perform analysis (flexi) fields
				_sageWrap.SetAnalysisFields(transaction, typeof(Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord), bomRecord);

				// update the db
				bomRecord.Update();

				// Perform audit 
				if (isNew)
				{
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception exc)
			{
				string detail = string.Empty;

				// Each failure is logged against the row. Abort rethrows to stop the run, while
				// RejectAndLog and Continue both let the loop go on to the next BOM.
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_COMPONENT_ERR);
				switch (_errAction)
				{
					case eTransformErrorAction.Abort:
						throw;
					case eTransformErrorAction.RejectAndLog:
						break;
					case eTransformErrorAction.Continue:
						break;
				}
			}
			finally
			{
				// At the end of BillOfMaterials, move back to the start of the BillOfMaterials node

				if(_iterator.Item().TransactionId != SAGE200_BOM_HDR)
					_iterator.MoveParent();
				
				// The record is disposed on every path, including the early returns for skipped or
				// deleted records, after Update or Delete has used it.
				if (bomRecord != null)
					bomRecord.Dispose();
			}

		}
		
		/// <summary>
		/// Resolves a nominal code string from the named field into a nominal code and assigns it
		/// to the stock item for the given usage type. Empty values, or a spec the wrapper returns
		/// as null, leave the item unchanged.
		/// </summary>
		private void SetStockNominalCodes(Pelrobex.Data.Transform.Transaction transaction, string fieldName, Sage.Accounting.Stock.StockItem stockItem, Sage.Accounting.Stock.NominalUsageTypeEnum nomType)
		{
			string codeString = transaction.GetValueNullReturn(fieldName) as string;
			if (!string.IsNullOrEmpty(codeString))
			{
				Sage.Accounting.NominalLedger.NominalCodes nominalCodes = NominalModuleFactory.Factory.Fetch().NominalCodes;
				NominalSpecification spec = _sageWrap.CreateNonimalSpec(codeString);
				if (spec != null)
				{
					stockItem.StockItemNominalCodes[nomType].NominalCode = nominalCodes.FindNominalCode(spec);
				}
			}
		}

		/// <summary>
		/// Adds, updates or removes one component line in the default build package. In this method
		/// isNew is true when an existing line was matched, and false when a new line must be
		/// created.
		/// </summary>
		private void AddBomComponentLines(BomRecord bomRecord, Pelrobex.Data.Transform.Transaction transaction)
		{
			bool isNew = false;
			BomComponentLine bomComponentLine = null;
			decimal sequence = default(decimal);
			try
			{
				string sSequence = transaction.GetValueNullReturn("SequenceNumber") as string;

				if (!string.IsNullOrEmpty(sSequence))
				  {
						// The row's sequence is matched against existing lines. With lines
						// numbered 10 and 20, a row with "20" updates that line, and a row with
						// "30" creates a new line numbered 30.
						sequence = Converter.ConvertTo<decimal>(sSequence);

						for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Count; i++)
						{
								bomComponentLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection[i];
								if (bomComponentLine.SequenceNumber == sequence)
								{
										isNew = true;
										break;
								}
						}
				  }
				else
		    {
					  // Without a sequence on the row, the collection supplies the next free
					  // number, and a new line always results.
					  sequence = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.GetNextSequenceNumber();
				  }

				if (!isNew)
				{
					bomComponentLine = BomComponentLineFactory.Factory.CreateNew();
					_sageWrap.SetField(bomComponentLine, "SequenceNumber", sequence);
				}
				else
				{
					// A matched line is removed only when the row's delete flag is true. Unlike
					// the BOM header, no Delete mode check is made here.
					if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
					{
						bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Remove(bomComponentLine);

						// Perform audit 
						_sageWrap.AuditController.OnDelete(_transformId, transaction);
						return;
					}
				}

				_sageWrap.SetField(bomComponentLine, "LineType", transaction);

				// LineType is set first because it decides which group of fields applies: comment
				// lines take only comment text, and other lines take stock and quantity data.
				if (bomComponentLine.LineType == Sage.Manufacturing.BusinessObjects.BomComponentLineType.Comment)
				{
					_sageWrap.SetField(bomComponentLine, "CommentText", transaction);
					_sageWrap.SetField(bomComponentLine, "ShowCommentOnReport", transaction);
				}
				else
				{
					if (transaction.HasField(FIELD_STOCK_CODE) && transaction.IsFieldSet(FIELD_STOCK_CODE))
					{
						// The stock item object is fetched by code and assigned before the
						// StockCode field itself is set on the line.
						bomComponentLine.StockItem = MseStockItemFactory.Factory.Fetch(transaction.GetValue<string>(FIELD_STOCK_CODE));
					}
					_sageWrap.SetField(bomComponentLine, FIELD_STOCK_CODE, transaction);
					_sageWrap.SetFieldDecimal(bomComponentLine, "Quantity", transaction, 5);
					_sageWrap.SetField(bomComponentLine, "UnitOfMeasure", transaction);
					_sageWrap.SetField(bomComponentLine, "Description", transaction);
					_sageWrap.SetField(bomComponentLine, "Instructions", transaction);
					_sageWrap.SetFieldDecimal(bomComponentLine, "ScrapPercentage", transaction, 2);
					_sageWrap.SetField(bomComponentLine, "FixedQuantity", transaction);
					_sageWrap.SetField(bomComponentLine, "Notes", transaction);
				}

				if (!isNew)
				{
					// Only new lines are added to the collection; matched lines are already in it
					// and are changed in place.
					bomRecord.BuildPackageSelector.DefaultBuildPackage.BomComponentLineCollection.Add(bomComponentLine);

					// Perform audit 
					_sageWrap.AuditController.OnInsert(_transformId, transaction);

					// See if increment our sequence number							
					if (transaction.HasField("SequenceNumber"))
					{
						// Writes the number the line actually received back into the row, so a
						// sequence generated here is visible in the transaction data.
						transaction.SetFieldValue("SequenceNumber", bomComponentLine.SequenceNumber, true);
					}
				}
				else
				{
					// Perform audit 
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}


			}
			catch (Exception exc)
			{
				// Rethrowing leaves the choice of error action to CreateEntry, whose finally block
				// restores the cursor.
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_COMPONENT_LINE_ERR);
				throw;
			}
		}

		/// <summary>
		/// Adds, updates or removes one operation line, matched by sequence number, where isNew
		/// keeps its plain meaning. Operation and subcontract lines are handed to
		/// ProcessOperationOperationLine, and comment lines are handled here.
		/// </summary>
		private void AddBomOperationsLines(BomRecord bomRecord, Pelrobex.Data.Transform.Transaction transaction, bool isNewBOM, BomComponentLineCollection components)
		{
			bool isNew = true;

			BomOperationLineType bomOperationType = BomOperationLineType.Operation;
			BomOperationLine bomOperationLine = null;

			try
			{
				string sSequence = transaction.GetValueNullReturn("SequenceNumber") as string;

				if (!string.IsNullOrEmpty(sSequence))
				{
					decimal sequence = Converter.ConvertTo<decimal>(sSequence);

					for (int i = 0; i < bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Count; i++)
					{
						bomOperationLine = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection[i];
						if (bomOperationLine.SequenceNumber == sequence)
						{
							isNew = false;
							break;
						}
					}
				}

				// A new line takes its sequence from the row when one is given, or otherwise from
				// the collection's next free number.
				if (isNew)
				{
					bomOperationLine = BomOperationLineFactory.Factory.CreateNew();
					if (!string.IsNullOrEmpty(sSequence))
					{
						_sageWrap.SetField(bomOperationLine, "SequenceNumber", transaction);
					}
					else
					{
						// The generated sequence is written back to the row when the row has a
						// SequenceNumber field.
						decimal sequence = bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.GetNextSequenceNumber();
						_sageWrap.SetField(bomOperationLine, "SequenceNumber", sequence);

						// See if increment our sequence number							
						if (transaction.HasField("SequenceNumber"))
						{
							transaction.SetFieldValue("SequenceNumber", sequence, true);
						}
					}

					// LineType is set only when the row supplies it; otherwise the line keeps
					// whatever type the new object starts with.
					if (transaction.HasField(FIELD_OPERATION_LINE_TYPE) && transaction.IsFieldSet(FIELD_OPERATION_LINE_TYPE))
					{
						_sageWrap.SetField(bomOperationLine, FIELD_OPERATION_LINE_TYPE, transaction);
					}
					isNew = true;
				}
				else
				{
					// An existing line is removed when the row's delete flag is true, and the
					// method returns before any fields are changed.
					if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
					{
						bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Remove(bomOperationLine);

						// Perform audit 
						_sageWrap.AuditController.OnDelete(_transformId, transaction);
						return;
					}
				}

				// The line type chooses the branch: operation and subcontract lines are added
				// inside ProcessOperationOperationLine, comment lines are added here, and any
				// other type gets no fields set.
				bomOperationType = bomOperationLine.LineType;

				switch (bomOperationType)
				{
					case BomOperationLineType.Operation:
					case BomOperationLineType.Subcontract:
					{
						ProcessOperationOperationLine(isNew, bomOperationLine, transaction, isNewBOM, components, bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection);
						break;
					}
					case BomOperationLineType.Comment:
					{
						_sageWrap.SetField(bomOperationLine, "CommentText", transaction);
						_sageWrap.SetField(bomOperationLine, "ShowCommentOnReport", transaction);
						if (isNew)
						{
							bomRecord.BuildPackageSelector.DefaultBuildPackage.BomOperationLineCollection.Add(bomOperationLine);
						}
						break;
					}
				}

				if (isNew)
				{
					// Perform audit 
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					// Perform audit 
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception exc)
			{
				// The same exception is logged again at each level it passes through before
				// CreateEntry handles it.
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_OPERATION_ERR);
				throw;
			}

		}

		/// <summary>
		/// Fills the BomOperation behind an operation line and processes its resource, subcontract
		/// supplier and component child nodes. isChild records whether the cursor is inside a child
		/// node, so the finally block can step back out after a failure.
		/// </summary>
		private void ProcessOperationOperationLine(bool isNew, BomOperationLine bomOperationLine, Pelrobex.Data.Transform.Transaction transaction, bool isNewBOM, BomComponentLineCollection components, BomOperationLineCollection operations)
		{
			bool isChild = false;
			try
			{
				BomOperation bomOperation = null;
				if (isNew)
				{
					bomOperation = BomOperationFactory.Factory.CreateNew();

					if (transaction.HasField(FIELD_OPERATION_REFERENCE) && transaction.IsFieldSet(FIELD_OPERATION_REFERENCE))
					{
						// When the row names an operation reference, the new BOM operation is
						// seeded from that register entry, and the line records the entry's
						// database key.
						Sage.Manufacturing.BusinessObjects.Operations.Operation sourceOperation = OperationFactory.Factory.Fetch(transaction.GetValue<string>(FIELD_OPERATION_REFERENCE));

						bomOperation.PopulateFromOperationsRegister(sourceOperation);
						bomOperationLine.BomOperationObject = bomOperation ;

						bomOperationLine.LineType = BomOperationLineType.Operation;

						bomOperationLine.OPOperationID = sourceOperation.PrimaryKey.GetDbKey();
					}
					else
					{
						bomOperationLine.BomOperationObject = bomOperation ;
						bomOperationLine.LineType = BomOperationLineType.Operation;
					}


					// The new line is added to the collection before its fields are set, so it is
					// part of the collection even while its child rows are processed.
					operations.Add(bomOperationLine);
				}
				else
				{
					bomOperation = bomOperationLine.BomOperationObject;
				}

				_sageWrap.SetField(bomOperation, "Reference", transaction);
				_sageWrap.SetField(bomOperation, "Description", transaction);

				// See if subcontracted or normal operation
				_sageWrap.SetField(bomOperation, "Subcontract", transaction);
				// The Subcontract field decides the final line type, overriding whatever type was
				// set when the line was created.
				if(bomOperation.Subcontract)
				{
					bomOperationLine.LineType = BomOperationLineType.Subcontract;
				}
				else
				{
					bomOperationLine.LineType = BomOperationLineType.Operation;
				}

				// Maps between two names that differ only in the case of one letter.
				_sageWrap.SetField(bomOperation, "Nonprinting", transaction, "NonPrinting"); // rename field 
				_sageWrap.SetField(bomOperation, "OverlapPercentage", transaction);
				_sageWrap.SetField(bomOperation, "OverlapQuantity", transaction);
				_sageWrap.SetField(bomOperation, "Shrinkage", transaction);
				_sageWrap.SetField(bomOperation, "QuantityPerRun", transaction);
				_sageWrap.SetField(bomOperation, "DefaultRunTimeHours", transaction);
				_sageWrap.SetField(bomOperation, "DefaultRunTimeMinutes", transaction);
				_sageWrap.SetField(bomOperation, "DefaultRunTimeSeconds", transaction);
				_sageWrap.SetField(bomOperation, "DelayHours", transaction);
				_sageWrap.SetField(bomOperation, "DelayMinutes", transaction);
				_sageWrap.SetField(bomOperation, "DelaySeconds", transaction);
				_sageWrap.SetField(bomOperation, "Notes", transaction);

				// Sub-record: BOM Operation Resource Lines
				if (_iterator.MoveChild(SAGE200_OPERATION_RSRC_LINE))
				{
					// Set as soon as the cursor enters the child node, so an exception in the loop
					// below still leads to MoveParent in the finally block.
					isChild = true;

					while (_iterator.Read())
					{
						AddBomOperationResource(bomOperation, _iterator.Item());
					}

					// Return from Sub-record
					_iterator.MoveParent();
					isChild = false;
				}

				// Sub-record: BOM Operation Subcontract Lines
				if (_iterator.MoveChild(SAGE200_OPERATION_SUBCONTRACT_LINE))
				{
					isChild = true;

					while (_iterator.Read())
					{
						AddBomOperationSubcontract(bomOperation, _iterator.Item());
					}

					// Return from Sub-record
					_iterator.MoveParent();
					isChild = false;
				}

				// Sub-record: BOM Operation Component Lines
				if (_iterator.MoveChild(SAGE200_OPERATION_COMPONENT_LINE))
				{
					isChild = true;

					while (_iterator.Read())
					{
						AddBomOperationComponent(bomOperationLine, _iterator.Item(), isNewBOM, components);
					}

					// Return from Sub-record
					_iterator.MoveParent();
					isChild = false;
				}
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_OPERATION_ERR);
				throw;
			}
			finally
			{
				// Returns the cursor to operation-line level when a child loop failed.
				// CreateEntry's finally block then moves it from there up to the header.
				if (isChild)
				{
					_iterator.MoveParent();
				}
			}
		}

		/// <summary>
		/// Adds, updates or removes one resource of an operation, matched by sequence number, using
		/// the same pattern as operation lines.
		/// </summary>
		private void AddBomOperationResource(BomOperation bomOperation, Pelrobex.Data.Transform.Transaction transaction)
		{
			try
			{
				bool isNew = true;
				BomOperationResource bomOperationResource = null;

				string sSequence = transaction.GetValueNullReturn("SequenceNumber") as string;

				if (!string.IsNullOrEmpty(sSequence))
				{
					decimal sequence = Converter.ConvertTo<decimal>(sSequence);

					for (int i = 0; i < bomOperation.OperationResources.Count; i++)
					{
						bomOperationResource = (BomOperationResource)bomOperation.OperationResources[i];
						if (bomOperationResource.SequenceNumber == sequence)
						{
							isNew = false;
							break;
						}
					}
				}

				if (isNew)
				{
					bomOperationResource = BomOperationResourceFactory.Factory.CreateNew();

					if (!string.IsNullOrEmpty(sSequence))
					{
						_sageWrap.SetField(bomOperationResource, "SequenceNumber", transaction);
					}
					else
					{
						// The next free number comes from the operation's own resource collection
						// and is written back to the row.
						decimal sequence = bomOperation.OperationResources.GetNextSequenceNumber();
						_sageWrap.SetField(bomOperationResource, "SequenceNumber", sequence);

						// See if increment our sequence number							
						if (transaction.HasField("SequenceNumber"))
						{
							transaction.SetFieldValue("SequenceNumber", sequence, true);
						}
					}
				}
				else
				{
					if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
					{
						bomOperation.OperationResources.Remove(bomOperationResource);

						// Perform audit 
						_sageWrap.AuditController.OnDelete(_transformId, transaction);
						return;
					}
				}

				_sageWrap.SetField(bomOperationResource, FIELD_OPERATION_RSRC_TYPE, transaction);
				_sageWrap.SetField(bomOperationResource, FIELD_OPERATION_RSRC_PHASE, transaction);
				_sageWrap.SetField(bomOperationResource, "Reference", transaction);
				_sageWrap.SetField(bomOperationResource, "Description", transaction);
				_sageWrap.SetField(bomOperationResource, "Hours", transaction);
				_sageWrap.SetField(bomOperationResource, "Minutes", transaction);
				_sageWrap.SetField(bomOperationResource, "Seconds", transaction);
				_sageWrap.SetField(bomOperationResource, "CostQuantity", transaction);
				_sageWrap.SetField(bomOperationResource, "CostRate", transaction);
				_sageWrap.SetField(bomOperationResource, "PrimaryResource", transaction);
				_sageWrap.SetField(bomOperationResource, "SecondaryResource", transaction);
				_sageWrap.SetField(bomOperationResource, "ExportToGraphicalPlanner", transaction);
				_sageWrap.SetField(bomOperationResource, "FixedLength", transaction);
				_sageWrap.SetField(bomOperationResource, "FixedLengthQuantity", transaction);
				_sageWrap.SetField(bomOperationResource, "ManningLevel", transaction);
				_sageWrap.SetField(bomOperationResource, "Notes", transaction);

				if (isNew)
				{
					bomOperation.OperationResources.Add(bomOperationResource);

					// Perform audit 
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					// Perform audit 
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}
			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_OPERATION_RSRC_ERR);
				throw;
			}
		}

		/// <summary>
		/// Adds, updates or removes one subcontract supplier of an operation, matched on the row's
		/// Supplier value against each entry's supplier account reference.
		/// </summary>
		private void AddBomOperationSubcontract(BomOperation bomOperation, Pelrobex.Data.Transform.Transaction transaction)
		{
			try
			{
				bool isNew = true;
				BomOperationSubcontractSupplier bomOperationSubcontract = null;

				string supplierRef = transaction.GetValueNullReturn("Supplier") as string;
				if (!string.IsNullOrEmpty(supplierRef))
				{
					for (int i = 0; i < bomOperation.SubcontractSuppliers.Count; i++)
					{
						bomOperationSubcontract = (BomOperationSubcontractSupplier)bomOperation.SubcontractSuppliers[i];
						if (bomOperationSubcontract.SupplierAccountRef == supplierRef )
						{
							isNew = false;
							break;
						}
					}
				}

				if (isNew)
				{
					bomOperationSubcontract = BomOperationSubcontractSupplierFactory.Factory.CreateNew();
					// A new entry's supplier account is fetched using the same reference that
					// failed to match an existing entry.
					bomOperationSubcontract.Supplier = SupplierAccountFactory.Factory.Fetch(supplierRef);
				}
				else
				{
					if (IsBooleanFieldSetTrue(transaction, GlobalResources.TFM_SYSTEM_FLD_DELETE_TRN))
					{
						bomOperation.SubcontractSuppliers.Remove(bomOperationSubcontract);
						// Perform audit 
						_sageWrap.AuditController.OnDelete(_transformId, transaction);
						return;
					}
				}
				_sageWrap.SetField(bomOperationSubcontract, "OrderReference", transaction);
				_sageWrap.SetField(bomOperationSubcontract, "OrderDetails", transaction);
				_sageWrap.SetField(bomOperationSubcontract, "LeadTime", transaction);
				_sageWrap.SetField(bomOperationSubcontract, "Saturday", transaction);
				_sageWrap.SetField(bomOperationSubcontract, "Sunday", transaction);
				// The cost heading is resolved through its factory from the row's CostHeading
				// value rather than assigned as plain text.
				_sageWrap.SetFieldFromFactoryFetch(transaction, "CostHeading", bomOperationSubcontract, CostHeadingFactory.Factory, true);
				_sageWrap.SetField(bomOperationSubcontract, "DefaultSupplier", transaction);

				if (isNew)
				{
					bomOperation.SubcontractSuppliers.Add(bomOperationSubcontract);

					// Perform audit 
					_sageWrap.AuditController.OnInsert(_transformId, transaction);
				}
				else
				{
					// Perform audit 
					_sageWrap.AuditController.OnUpdate(_transformId, transaction);
				}

			}
			catch (Exception exc)
			{
				_sageWrap.LogError(transaction, exc, Sage200Rsrc.BOM_OPERATION_SUBCTRCT_ERR);
				throw;
			}
		}

		/// <summary>
		/// Links an operation to a BOM component line by stock code and sets the quantity. This
		/// method has no delete handling, no audit calls and no error handler of its own, so
		/// failures go to the caller's handler.
		/// </summary>
		private void AddBomOperationComponent(BomOperationLine bomOperationLine, Pelrobex.Data.Transform.Transaction transaction, bool isNewBOM, BomComponentLineCollection componentLines)
		{
			bool isNew = true;

			BomOperationComponent bomOperationComponent = null;
			string sSequence = transaction.GetValueNullReturn("Sequence") as string;
			string stockCode = transaction.GetValueNullReturn(FIELD_STOCK_CODE) as string;

			BomOperation bomOperation = bomOperationLine.BomOperationObject;

			// See if we have an existing one
			if (!isNewBOM && !string.IsNullOrEmpty(stockCode))
			{
				// Existing operation components are searched only when the BOM was fetched rather
				// than created and the row gives a stock code.
				for (int i = 0; i < bomOperation.BomOperationComponents.Count; i++)
				{
					bomOperationComponent = bomOperation.BomOperationComponents[i];
					if (bomOperationComponent.BomComponentLineObject.StockCode == stockCode)
					{
						isNew = false;
						break;
					}
				}
			}

			if (isNew)
			{
				// Find the BOM Component line
				bomOperationComponent = null;
				// The first component line whose stock code matches is linked; if none matches,
				// bomOperationComponent stays null and the row is skipped without logging.
				foreach (Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomComponentLine componentLine in componentLines)
				{
					if (componentLine.StockCode == stockCode)
					{
						bomOperationComponent = BomOperationComponentFactory.Factory.CreateNew();

						// The link is stored both as database keys and as object references to the
						// component line and the operation line.
						bomOperationComponent.BomComponentLineID = componentLine.PrimaryKey.GetDbKey();
						bomOperationComponent.BomOperationLineID = bomOperationLine.PrimaryKey.GetDbKey();

						bomOperationComponent.BomOperationLineObject = bomOperationLine;
						bomOperationComponent.BomComponentLineObject = componentLine;
						break;
					}
				}
			}

			// Build the Component lines
			if(isNew == true && bomOperationComponent != null ||
				isNew == false)
			{
				// Quantity is set on both matched and newly created components, but only new ones
				// are added to the operation.
				_sageWrap.SetField(bomOperationComponent, "Quantity", transaction);

				if (isNew)
				{
					bomOperation.BomOperationComponents.Add(bomOperationComponent);
				}
			}
		}

		private void AddBomDrawingsLines(BomRecord bomRecord, Pelrobex.Data.Transform.Transaction transaction)
		{
		}

		/// <summary>
		/// Called only for the first row, before the header check in CreateTransactions.
		/// </summary>
		private void CacheTransactionFields(Pelrobex.Data.Transform.Transaction transaction)
		{
			_tranHasVersion = transaction.HasField(FIELD_VERSION_NO);
		}

		/// <summary>
		/// True only when the field exists, is set and its text parses as a boolean true;
		/// Boolean.TryParse ignores case, so "TRUE" counts, while "1" or "Yes" give false.
		/// </summary>
		private bool IsBooleanFieldSetTrue(Pelrobex.Data.Transform.Transaction transaction, string fieldId)
		{
			bool blValue = false;

			return ((transaction.HasField(fieldId) && transaction.IsFieldSet(fieldId) &&
							Boolean.TryParse(((Object)transaction.GetValue(fieldId)).ToString(), out blValue)) &&
							blValue);
		}
		#endregion

		/// <summary>
		/// Cleans up all the open resources
		/// </summary>
		private void DisposeObj(IDisposable obj)
		{
			if(obj != null)
			{
				obj.Dispose();
				obj = null;
			}
		}

		#region IDisposableMembers
		/// <summary>
		/// Disposes the wrapper supplied to Initialise, so callers must not use that wrapper after
		/// disposing this import.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~BOMBillOfMaterials()
		{
			// Runs only if Dispose was never called, and passes false, so no managed objects are
			// touched from the finalizer.
			Dispose(false);
		}

		/// <summary>
		/// Cleans up managed resources when object is destroyed
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
			if(disposing == true)
			{
				// Free managed resources only

				DisposeObj(_sageWrap);
			}
		}
		#endregion

		#region private members
		private Sage.Accounting.Application _application = null;
		/// <summary>
		/// Read only in CreateEntry's handler: Abort rethrows, and the other actions let processing
		/// continue.
		/// </summary>
		private eTransformErrorAction _errAction;
		/// <summary>
		/// The single cursor shared by all methods. Its position at each return is part of every
		/// method's contract.
		/// </summary>
		TransactionIterator _iterator;

		private Sage200APIWrapper _sageWrap;
		/// <summary>
		/// Cached from the first row by CacheTransactionFields and then used for every BOM.
		/// </summary>
		private bool _tranHasVersion = false;
		private string _transformId = null;
		private eERPUpdateOperation _updateOperation;

		/// <summary>
		/// Derived once in Initialise from the update operation flags and never changed afterwards.
		/// </summary>
		bool _isUpdating = false;
		bool _isInserting = false;
		bool _isDeleting = false;

		Sage.Manufacturing.BusinessObjects.BillOfMaterials.BomRecord _bomRecord = null;

		#endregion

		#region Sage200 Schema Names
		// *Sage200TransforMate* - Don't delete this constants, used for field binding

		//
		// Top level entry nodes
		//
		private const string SAGE200_BOM_HDR = "BillOfMaterials";
		/// <summary>
		/// Node names are compared with each row's TransactionId and passed to MoveChild to enter
		/// that child node.
		/// </summary>
		private const string SAGE200_COMPONENT_LINE = "ComponentLine";
		private const string SAGE200_OPERATION_LINE = "OperationLine";
		private const string SAGE200_DRAWING_LINE = "DrawingLine";

		// ======================================================================
		//
		// Nodes representing sub-lines of the BOM hierachy
		//
		private const string SAGE200_OPERATION_RSRC_LINE = "OperationResourceLine";
		private const string SAGE200_OPERATION_SUBCONTRACT_LINE = "OperationSubcontractLine";
		private const string SAGE200_OPERATION_COMPONENT_LINE = "OperationComponentLine";
		// ======================================================================

		//
		//
		// Fields which represent data properties of root / content nodes
		//
		//

		private const string FIELD_STOCK_CODE = "StockCode";
		private const string FIELD_VERSION_NO = "VersionNumber";

		//  Sage200:ComponentLine
		private const string FIELD_COMPONENT_LINE_TYPE = "LineType";
		private const string FIELD_COMPONENT_SEQUENCE = "VersionNumber";

		//  Sage200:OperationLine
		private const string FIELD_OPERATION_LINE_TYPE = "LineType";
		private const string FIELD_OPERATION_REFERENCE = "OperationReference";

		//  Sage200:OperationResourceLine
		private const string FIELD_OPERATION_RSRC_TYPE = "ResourceType";
		private const string FIELD_OPERATION_RSRC_PHASE = "OperationPhase";
		#endregion
	}
}

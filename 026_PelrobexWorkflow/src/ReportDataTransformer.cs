/*
 * Turns workflow transactions into flat DataTables for reporting. CreateBindingTable builds one
 * column per field across the whole record hierarchy and records in _fieldTranslateTable which
 * column each record's field was given. FlattenStructure then walks a transaction with a
 * TransactionIterator and produces one row per leaf record, with the ancestors' values copied onto
 * each row. Because the translation table lives on the instance, each instance builds one table: a
 * second build adds the same keys again, and Dictionary.Add throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Pelrobex.JobDefinition;
using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;

namespace Pelrobex.Workflow
{
    public class ReportDataTransformer
    {
        private const string REPORT_DATA_SOURCE_PREFIX = "WORKFLOW";
        private readonly Dictionary<string, string> _fieldTranslateTable = new Dictionary<string,string>();

        /// <summary>
        /// Returns an empty table with the column layout for the instance's transform. It uses a
        /// fresh transformer, so the translation table starts empty.
        /// </summary>
        public static DataTable GenerateReportDatabaseTable(WorkflowInstance instance)
        {
            TransformDefinition tfmDef = TransformDefinitionFactory.GetDefinitionForWorkflow(instance);
            ReportDataTransformer reportDataTransformer = new ReportDataTransformer();
            return reportDataTransformer.CreateBindingTable(tfmDef);    
        }

        /// <summary>
        /// Builds the table for the transaction's transform and fills it from the transaction's
        /// whole owning document; an iterator already at EOF gives an empty table.
        /// </summary>
        public DataTable TransformTransactionToTable(Transaction transaction)
        {
            TransformDefinition tfmDef = transaction.Definition.TransformDefinition;
            DataTable result = CreateBindingTable(transaction.Definition.TransformDefinition);
            TransactionIterator iterator = new TransactionIterator(transaction.Data.OwnerDocument, transaction.Definition.TransformDefinition, WorkflowServices.ConfigurationServices);
            if (!iterator.EOF) {
                iterator.Read();
                List<DataRow> resultRows = FlattenStructure(result, iterator,transaction.TransactionId);
                ImportRowsToTable(result, resultRows);
            }
            return result;
        }

        /// <summary>
        /// Table names take the form WORKFLOW_jobId_transformId.
        /// </summary>
        private string GenerateTableName(TransformDefinition tfmDef)
        {
            const string tableNameFmt = @"{0}_{1}_{2}";
            
            string tableName = string.Format(tableNameFmt, REPORT_DATA_SOURCE_PREFIX, tfmDef.JobDefinition.JobId, tfmDef.TransformId);

            return tableName;
        }

        private void ImportRowsToTable(DataTable result, List<DataRow> resultRows)
        {
            foreach (DataRow r in resultRows)
            {
                result.Rows.Add(r);
            }
        }

        protected DataTable CreateBindingTable(TransformDefinition tfmDef)
        {
            DataTable result = new DataTable(GenerateTableName(tfmDef));
            TransformRecordDefinition topRecDef = tfmDef.TopRecordDefinition;
            CreateBindingTableRecursive(result, topRecDef);
            return result;
        }

        /// <summary>
        /// A field keeps its own name as its column name unless an earlier record already used that
        /// name; then the column becomes RecordId_FieldName. With top record R1 holding F1 and
        /// child R2 also holding F1, the columns are F1 and R2_F1, and the table maps R1_F1 to F1
        /// and R2_F1 to R2_F1. Parents are processed before children, so a parent gets the plain
        /// name.
        /// </summary>
        private void CreateBindingTableRecursive(DataTable result, TransformRecordDefinition recDef)
        {
            foreach (TransformRecordField field in recDef)
            {
                string colName = field.Name;
                string newColName = GenerateFieldName(recDef.RecordId, colName);
                if (result.Columns.Contains(colName))
                {
                    colName = newColName;
                }
                DataColumn col = new DataColumn { ColumnName = colName, DataType = GetTypeFromIManFldType(field) };
                result.Columns.Add(col);
                _fieldTranslateTable.Add(newColName, colName);
            }

            foreach (TransformRecordDefinition rec in recDef.ChildrenRecords)
            {
                CreateBindingTableRecursive(result, rec);
            }
        }

        /// <summary>
        /// Binary fields become string columns and long integers become Int32 columns; unlisted
        /// types give null.
        /// </summary>
        private Type GetTypeFromIManFldType(TransformRecordField fld)
        {
            switch (fld.Type)
            {
                case IntManFieldTypeEnum.eBinary:
                    return typeof(string);
                case IntManFieldTypeEnum.eBoolean:
                    return typeof (bool);
                case IntManFieldTypeEnum.eDate:
                    return typeof(DateTime);
                case IntManFieldTypeEnum.eDecimal:
                    return typeof (decimal);
                case IntManFieldTypeEnum.eLongInt:
                    return typeof (int);
                case IntManFieldTypeEnum.eString:
                    return typeof (string);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the rows for the records at the iterator's current level. A record with no child
        /// types yields one row of its own fields. Otherwise each child type is flattened
        /// recursively and crossed with the rows gathered so far, and the record's own fields are
        /// copied onto every row. Rows are made with NewRow but are not added to the table here.
        /// </summary>
        private List<DataRow> FlattenStructure(DataTable result, TransactionIterator iterator, string createTranId)
        {
            Transaction transaction = null;
            DataRow newRow = null;
            DataRow fromRow = null;
            var childResults = new List<DataRow>();
            var parentResults = new List<DataRow>();
            var finalResults = new List<DataRow>();
            while (!iterator.EOF)
            {
                transaction = iterator.Item();
                string parentTranId = transaction.TransactionId;
                for (int i = 0; i < iterator.ChildRecords(); i++) {
                    iterator.MoveChild(i);
                    iterator.Read();
                    childResults = FlattenStructure(result, iterator, createTranId);
                    // With 2 rows so far and 3 child rows, the loop adds 4 copies, cycling through
                    // the first 2 rows, for 6 in all. Child row 0 is then copied onto rows 0 and
                    // 1, row 1 onto rows 2 and 3, and row 2 onto rows 4 and 5, so each earlier row
                    // meets each child row once.
                    int parentCount = parentResults.Count;
                    if (parentCount > 0)
                    {
                        int childCount = childResults.Count;
                        int counter = 0;
                        for(int parents=0;parents<parentCount;parents++)
                        {
                            int children = 0;
                            while(children < childCount-1) // we have already created one set of parent rows so just reuse that
                            {
                                counter++;
                                // counter % parentCount runs through 1..parentCount with 0 mapped
                                // to parentCount, so index - 1 walks the original rows in order.
                                int index = counter % parentCount;
                                if(index == 0)
                                { 
                                    index = parentCount;
                                }
                                DataRow pre = parentResults[index - 1];
                                fromRow = result.NewRow();
                                fromRow.ItemArray = pre.ItemArray;
                                parentResults.Add(fromRow);
                                fromRow = null;
                                children++;
                            }
                        }
                        counter = 0;
                        for(int ch = 0;ch < childCount;ch++)
                        {
                            fromRow = childResults[ch];
                            for(int pt = 0;pt < parentCount; pt++)
                            {
                                counter++;
                                CopyFieldsOntoRow(fromRow, parentResults[counter - 1]);
                            }
                        }
                    }
                    else
                    {
                        // For the first child type, the child rows become the working rows
                        // directly.
                        parentResults = childResults;
                        childResults = null;
                    }
                    for (int nopass = 0;nopass < parentResults.Count;nopass ++)
                    { 
                        newRow = parentResults[nopass];
                        CopyFieldsOntoRow(transaction, newRow);
                    }

                }
                // Moves this record's rows into the result and empties the working list, so the
                // next sibling starts fresh.
                int noParents = parentResults.Count;
                for (int resultRow = 0;resultRow < noParents ;resultRow ++)
                    {
                        finalResults.Add(parentResults[0]);
                        parentResults.RemoveAt(0);
                    }
                if(iterator.ChildRecords() == 0)
                {
                    newRow = result.NewRow();
                    CopyFieldsOntoRow(transaction, newRow);

                    finalResults.Add(newRow);
                }
                iterator.Read();
            }
            if (iterator.HasParent())
            {
                iterator.MoveParent();
            }

            return finalResults;
        }

        /// <summary>
        /// Copies only non-null columns, so a child row fills its own columns without blanking
        /// values already on the target.
        /// </summary>
        private void CopyFieldsOntoRow(DataRow newRow, DataRow dataRow)
        {
            foreach (DataColumn col in newRow.Table.Columns)
            {
                if (!newRow.IsNull(col))
                {
                    string colName = col.ColumnName;
                    dataRow[colName] = newRow[colName];
                }
            }
        }

        /// <summary>
        /// Copies only fields that are set. The column is found by TransactionId, an underscore and
        /// the field name, so TransactionId must equal the RecordId used when the columns were
        /// built; otherwise the dictionary indexer throws KeyNotFoundException.
        /// </summary>
        private void CopyFieldsOntoRow(Transaction transaction, DataRow dataRow)
        {
            string tranId = transaction.TransactionId;
            for (int i = 0; i < transaction.FieldCount; i++)
            {
                string fieldId = transaction.FieldName(i);
                if (transaction.IsFieldSet(fieldId))
                {
                    string colName = _fieldTranslateTable[GenerateFieldName(tranId, fieldId)];

                    dataRow[colName] = transaction.GetValue(fieldId);
                }
            }
        }

        private static string GenerateFieldName(string recordId, string fldName)
        {
            return recordId + "_" + fldName;
        }
    }
}

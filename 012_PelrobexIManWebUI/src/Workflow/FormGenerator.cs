/*
 * Builds the header form for a transform's master record, fills it from a transaction and writes
 * it back. GenerateForm takes as master the first record that TransformRecordsByParent returns for
 * string.Empty. It adds a FormGrid with that record id to the container, puts a status label
 * first, then one dynamic control per field, caching each control by field name. PopulateForm uses
 * that cache, so it needs GenerateForm on the same instance first. SaveForm instead finds controls
 * by record id and field name, so any instance can save.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Data.Transform;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Entities;

namespace Pelrobex.IManWebUI.Workflow
{
    public class FormGenerator
    {
        /// <summary>
        /// Maps field name to control; Dictionary.Add throws if two master fields share a name.
        /// </summary>
        private readonly Dictionary<string, UIControl> _controlCache = new Dictionary<string, UIControl>();
        private FormGrid _grid;

        public void GenerateForm(bool isInitialising, TransformDefinition tfmDef, PlaceHolder container, Transaction transaction, bool readOnly,
                                 WorkflowDocumentStatus status)
        {
            // Determine master record for head layout
            // depends on convention only. For implementation simplicity of
            // first release of wf
            TransformRecordDefinition master = tfmDef.TransformRecordsByParent(string.Empty)[0];

            GenerateFormLayout(isInitialising, master, container, transaction, readOnly, status);
        }

        private void GenerateFormLayout(bool isInitialising, TransformRecordDefinition recDef, PlaceHolder container, Transaction transaction,
                                        bool readOnly, WorkflowDocumentStatus status)
        {
            // The grid's ID is the master record id, which SaveForm uses to find the form again.
            _grid = new FormGrid {ID = recDef.RecordId};
            container.Controls.Add(_grid);

            _grid.AddFormElement(GenerateDocumentStatusField(status));

            foreach (TransformRecordField fld in recDef)
            {
                string fldName = fld.Name;

                UIControl dynCtl = DynamicUIFactory.GenerateUIInstance(new TransformRecordFieldDynamicField(fld));
                if (dynCtl != null)
                {
                    dynCtl.InternalFieldId = fldName;
                    dynCtl.ID = fldName;
                    dynCtl.FormatControlType = eRuntimeFormat.eTableCellFormat;
                    dynCtl.IsContextual = true;
                    // Read-only disables every control and also clears its Formula and MustSelect
                    // settings.
                    dynCtl.Enabled = dynCtl.Enabled && !readOnly;
                    dynCtl.RecordId = recDef.RecordId;
                    if (readOnly)
                    {
                        dynCtl.Formula = string.Empty;
                        dynCtl.MustSelect = false;
                    }
                    _grid.AddFormElement(dynCtl);

                    _controlCache.Add(fldName, dynCtl);
                }
            }
        }

        public void PopulateForm(bool isInitialising, Transaction transaction)
        {
            foreach (string fldName in _controlCache.Keys)
            {
                // Values are copied only when initialising and only for fields set in the
                // transaction; otherwise each control keeps its current value.
                if (isInitialising && transaction.IsFieldSet(fldName))
                {
                    _controlCache[fldName].Value = transaction.GetValue(fldName);
                }
            }
        }

        private const string DOCUMENT_STATUS = "documentStatus";

        /// <summary>
        /// Built outside the field loop; SaveForm iterates master fields only, so this label's
        /// value is not written back.
        /// </summary>
        private static UIControl GenerateDocumentStatusField(WorkflowDocumentStatus status)
        {
            UIControl dynCtl = DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eLabel);
            dynCtl.InternalFieldId = DOCUMENT_STATUS;
            dynCtl.FormattedName = "Document Status";
            dynCtl.ID = DOCUMENT_STATUS;
            dynCtl.FormatControlType = eRuntimeFormat.eTableCellFormat;
            dynCtl.IsContextual = false;
            dynCtl.Value = ResourceEnumConverter.ConvertToString(status);

            return dynCtl;
        }

        /// <summary>
        /// Master fields with no control of that name under the master grid are skipped. Each found
        /// control's value is written to the transaction under the field name.
        /// </summary>
        public void SaveForm(TransformDefinition tfmDef, PlaceHolder container, Transaction transaction)
        {
            TransformRecordDefinition masterDef = tfmDef.TransformRecordsByParent(string.Empty)[0];
            Control masterCtl = container.FindControl(masterDef.RecordId);
            foreach (TransformRecordField fld in masterDef)
            {
                string fldName = fld.Name;
                Control ctlDyn = masterCtl.FindControl(fldName);

                // not all fields are UI Containers. Only fields with UI containers are captured.
                if (ctlDyn != null)
                {
                    var dynCtl = ctlDyn as UIControl;

                    object dataValue = dynCtl.Value;
                    // A field flagged with the natural-id attribute also sets the document's
                    // NaturalId; a null value sets it to an empty string.
                    if (fld.Attributes.HasAttribute(GlobalResources.XML_ATTR_WORKFLOW_FLD_NATURALID) &&
                        fld.Attributes.AttributeByName(GlobalResources.XML_ATTR_WORKFLOW_FLD_NATURALID).ConvertTo<bool>())
                        WorkflowDocumentHelper.CurrentWorkflowDocument.NaturalId = dataValue == null ? string.Empty : dataValue.ToString();

                    transaction.SetFieldValue(fldName, dataValue, true);
                }
            }
        }
    }
}

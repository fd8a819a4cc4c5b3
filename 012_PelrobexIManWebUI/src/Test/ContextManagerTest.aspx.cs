/*
 * A test page builds seven dynamic field controls for an "Invoice" record: two lookups, a text
 * field, a date field and three numeric amount fields. Each creation method asks the dynamic UI
 * factory for a control of one field type and casts it to the expected class. It then sets the
 * control's IDs and options and adds it to its own numbered placeholder. Page_Load binds the field
 * dependency handler first and then creates the controls in a fixed order on every request, so
 * that the dynamic controls exist again on postback.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using System.Linq;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI.Test
{
	public partial class ContextManagerTest : System.Web.UI.Page
	{
		/// <summary>
		/// These constants are the ASP.NET control IDs. Each control's InternalFieldId is set
		/// separately to a field name such as "Supplier" or "TaxCode".
		/// </summary>
		private const string SUPPLIER_CTL_ID = "SupplierCtl";
		private const string TAX_CTL_ID = "TaxCtl";
		private const string DOCUMENT_CTL_ID = "DocumentCtl";
		private const string INV_DATE_CTL_ID = "InvoiceDateTimeCtl";
		private const string INV_TOT_CTL_ID = "InvoiceTotalCtl";
		private const string INV_TAX_TOT_CTL_ID = "InvoiceTaxTotalCtl";
		private const string INV_CALC_TOT_CTL_ID = "InvoiceCalcCtl";

		protected TransformDefinition TransformDefinition
		{
			get
			{
				return null;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// FieldDependencyHandler is bound on every request, before any of the dynamic controls
			// below are created and added.
			FieldDependencyHandler.DataBind();
			CreateSupplierLookupCtl();
			CreateTaxLookupCtl();
			CreateTextFieldCtl();
			CreateDateFieldCtl();
			CreateAmountFieldCtl();
			CreateCalcTaxAmountFieldCtl();
			CreateCalcTotalAmountFieldCtl();
		}

		private void CreateSupplierLookupCtl()
		{
			// The cast throws InvalidCastException if the factory returns a control of another
			// class for eLookup.
			var instance = (LookupUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eLookup));
			{
				instance.ID = SUPPLIER_CTL_ID;
				instance.InternalFieldId = "Supplier";
				instance.LookupId = "YSUPPLIER";
				instance.DataField = "VENDORID";
				instance.DescriptionField = "VENDNAME";
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				// Of the two lookups, only the supplier sets MustSelect to true; the tax lookup
				// below leaves it unset.
				instance.MustSelect = true;
				// Every control on this page uses the same RecordId, "Invoice".
				instance.RecordId = "Invoice";
				DynUIPlaceholder1.Controls.Add(instance);
			}
		}

		private void CreateTaxLookupCtl()
		{
			var instance = (LookupUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eLookup));
			{
				instance.ID = TAX_CTL_ID;
				instance.InternalFieldId = "TaxCode";
				instance.LookupId = "YTAX";
				instance.DataField = "CLASS";
				instance.DescriptionField = "DESC";
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder2.Controls.Add(instance);
			}
		}

		private void CreateTextFieldCtl()
		{
			var instance = (TextBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eStringFld));
			{
				instance.ID = DOCUMENT_CTL_ID;
				instance.InternalFieldId = "Document";
				instance.FieldLength = 12;
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder3.Controls.Add(instance);
			}
		}

		private void CreateDateFieldCtl()
		{
			var instance = (DateTimeUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eDateTime));
			{
				instance.ID = INV_DATE_CTL_ID;
				instance.InternalFieldId = "InvoiceDate";
				instance.Format = "dd/mm/yy";
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder4.Controls.Add(instance);
			}
		}

		private void CreateAmountFieldCtl()
		{
			var instance = (NumericTextBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld));
			{
				instance.ID = INV_TOT_CTL_ID;
				instance.InternalFieldId = "InvoiceTotal";
				// The three amount fields share the same settings: two decimal places and a range
				// from -999999 to 999999. For example, 1234.56 fits both the precision and the
				// range.
				instance.DecimalPlaces = 2;
				instance.MinimumValue = -999999;
				instance.MaximumValue = 999999;
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder5.Controls.Add(instance);
			}
		}

		private void CreateCalcTaxAmountFieldCtl()
		{
			var instance = (NumericTextBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld));
			{
				instance.ID = INV_TAX_TOT_CTL_ID;
				// This control differs from the invoice total only in its control ID, its field id
				// "TaxTotal" and its placeholder.
				instance.InternalFieldId = "TaxTotal";
				instance.DecimalPlaces = 2;
				instance.MinimumValue = -999999;
				instance.MaximumValue = 999999;
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder6.Controls.Add(instance);
			}
		}

		private void CreateCalcTotalAmountFieldCtl()
		{
			var instance = (NumericTextBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld));
			{
				instance.ID = INV_CALC_TOT_CTL_ID;
				// This control differs from the other amount fields only in its control ID, its
				// field id "CalcTotal" and its placeholder.
				instance.InternalFieldId = "CalcTotal";
				instance.DecimalPlaces = 2;
				instance.MinimumValue = -999999;
				instance.MaximumValue = 999999;
				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				instance.RecordId = "Invoice";
				DynUIPlaceholder7.Controls.Add(instance);
			}
		}
	}
}

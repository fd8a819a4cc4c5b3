/*
 * A test page puts a numeric text box built by the dynamic UI factory next to a numeric text box
 * declared on the page, and shows either value in a label on a button click. The dynamic box has
 * three decimal places and a range of 2 to 10. It starts at 2.33, which lies inside that range.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Utils.UriSchemes;
using Pelrobex.IManWebUI;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;
using Pelrobex.JobDefinition;

namespace Pelrobex.IManWebUI.Test
{
	public partial class NumTBTest : Page
	{
		private const string NUM_TB_CTL_ID = "NumTBCtl";

		protected void Page_Load(object sender, EventArgs e)
		{
			// This is called on every request so that the dynamic control exists again on postback
			// and can be found by DynUIBtn_Click.
			CreateDynamicCtl();
		}

		protected void GetValue_Click(Object sender, EventArgs e)
		{
			ValueLbl.Text = numTb.Value.ToString();
		}

		protected void DynUIBtn_Click(object sender, EventArgs e)
		{
			NumericTextBoxUIControl instance = 
				(NumericTextBoxUIControl)DynUIPlaceholder.FindControl(NUM_TB_CTL_ID);
			DynUIValue.Text = instance.Value.ToString();
		}

		void CreateDynamicCtl()
		{
			var instance = (
				NumericTextBoxUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eNumericFld));
			{
				instance.ID = NUM_TB_CTL_ID;
				instance.InternalFieldId = NUM_TB_CTL_ID;

				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.DecimalPlaces = 3;
				instance.MinimumValue = 2;
				instance.MaximumValue = 10;

				instance.IsContextual = true;
				DynUIPlaceholder.Controls.Add(instance);

				if (!IsPostBack)
				{
					// The value is set only on the first request, so a value posted back is not
					// replaced.
					instance.Value = 2.33M;
				}
			}
		}
	}
}

/*
 * A test page adds a date-time control built by the dynamic UI factory to a placeholder on every
 * request, next to a date picker declared on the page. Each of two buttons shows the value of one
 * of them in its own label.
 */
using System;
using System.Web.UI;
using Pelrobex.IManWebUI.DynamicUI;
using Pelrobex.IManWebUI;
using Pelrobex.Resources;
using Pelrobex.Utils.Collections;

namespace Pelrobex.IManWebUI.Test
{
	public partial class DatePickerTest : System.Web.UI.Page
	{
		private const string DP_CTL_ID = "datePickCtl";

		protected void Page_Init(object sender, EventArgs e)
		{

		}

		protected void Page_Load(object sender, EventArgs e)
		{
			var instance = (DateTimeUIControl)(DynamicUIFactory.GenerateUIInstance(DynamicFieldType.eDateTime));
			{
				instance.InternalFieldId = "TestDatePickCtl";
				instance.ID = DP_CTL_ID;

				instance.FormatControlType = eRuntimeFormat.eFormFormat;
				instance.IsContextual = true;
				DynUIPlaceholder.Controls.Add(instance);

				if (!IsPostBack)
				{
					// The fixed initial date is set only on the first request, so a date posted
					// back is kept.
					instance.Value = new DateTime(2011, 01, 21);
				}
			}
		}

		protected void GetValue_Click(Object sender, EventArgs e)
		{
			ValueLbl.Text = dpCtl.Value.ToString();
		}

		protected void DynUIBtn_Click(object sender, EventArgs e)
		{
			UIControl instance = (UIControl)DynUIPlaceholder.FindControl(DP_CTL_ID);
			DynUIValue.Text = instance.Value.ToString();
		}
	}
}

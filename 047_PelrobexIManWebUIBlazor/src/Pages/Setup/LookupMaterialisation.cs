/*
 * Turns the positional rows of a LookupCheckResult into ExpandoObjects keyed by column name, so a
 * grid can bind to them without a fixed row type.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.InternalServices.EntityCheck.Model;
using Syncfusion.Blazor.Grids;
using System.Dynamic;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup
{
		public partial class LookupMaterialisation : ComponentBase
		{
				#region Parameters ------------------------------------
				[Parameter] public LookupCheckResult? LookupCheckResult { get; set; }
				#endregion Parameters

				#region Parameterised Properties ---------------------
				protected List<GridColumn> ResultGridColumns { get; set; } = new List<GridColumn>();
				#endregion Parameterised Properties

				private List<ExpandoObject> TranslateData()
				{
						var result = new List<ExpandoObject>();

						// A missing result gives an empty list rather than null.
						if (LookupCheckResult == null) return result;

						foreach (var row in LookupCheckResult.Rows)
						{
								dynamic dynamicObject = new ExpandoObject();
								var expandoDict = (IDictionary<string, object?>)dynamicObject;

								for (int i = 0; i < LookupCheckResult.Columns.Count; i++)
								{
										// Values pair with columns by position: columns [Code,
										// Name] and row [A, Alpha] give {Code: A, Name: Alpha}. A
										// repeated column name keeps the later value.
										expandoDict[LookupCheckResult.Columns[i]] = row[i];
								}

								result.Add(dynamicObject);
						}

						return result;
				}
		}
}

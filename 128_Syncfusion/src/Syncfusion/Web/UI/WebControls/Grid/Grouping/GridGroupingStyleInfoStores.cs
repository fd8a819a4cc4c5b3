/*
 * Defines the option settings for grouped grid levels as a style store whose properties are
 * registered once in a static table, plus a type converter for GridPropertyTypeDefaultStyle. The
 * static constructor builds that table and creates one StyleInfoProperty per option, typed string,
 * bool or int. Every store instance shares the table and holds only its own values, and Clone
 * copies those values into a fresh store. The converter lets a designer write a
 * GridPropertyTypeDefaultStyle as a call to its string constructor, and it lists the style's
 * properties with Name and Style first.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    using System;
    using System.Reflection;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using Syncfusion.Styles;
    using Syncfusion.Grouping;
    using System.Runtime.Serialization;

#region GridGroupOptionsStyleInfoStore

    /// <summary>
    /// The attribute argument is the name of the static field sd below, so the string and the field
    /// name must match.
    /// </summary>
    [Syncfusion.Styles.StaticDataField("sd")]
    [System.Serializable]
    [System.Diagnostics.DebuggerStepThrough()]
	 public class GridGroupOptionsStyleInfoStore: Syncfusion.Styles.StyleInfoStore {
		/// <summary>
		/// Shared by every instance. It is assigned once in the static constructor and never
		/// replaced.
		/// </summary>
		static Syncfusion.Styles.StaticData sd;
		/// <summary>
		/// Each field identifies one option and is assigned once in the static constructor. The
		/// stored values live in each store instance, not in these fields.
		/// </summary>
		public static readonly Syncfusion.Styles.StyleInfoProperty CaptionTextProperty, ShowAddNewRecordBeforeDetailsProperty, ShowAddNewRecordAfterDetailsProperty, ShowCaptionProperty, ShowCaptionPlusMinusProperty, ShowGroupHeaderProperty, ShowGroupFooterProperty, ShowSummariesProperty, ShowColumnHeadersProperty, ShowStackedHeadersProperty, ShowFilterBarProperty, ShowFilterBarConditionProperty, AllowExpressionFilterProperty, ShowFilterStatusMessageProperty, FilterStatusBarWidthProperty, ShowFilterBarTextCellProperty, AllowActiveFilteringMode, FilterStatusBarCssClassProperty, FilterDialogAutoFormatProperty, FilterDialogCssClassProperty, FilterDialogStyleSheetProperty, ShowFilterEmptyOptionProperty, ShowGroupSummaryWhenCollapsedProperty, ShowGroupIndentAsCoveredRangeProperty, ShowGroupPreviewProperty, ShowCaptionSummaryCellsProperty, CaptionSummaryRowProperty, RepaintCaptionWhenItemsChangedProperty, IsExpandedInitialValueProperty, ShowEmptyGroupsProperty, AllowScrollCaptionBarProperty;

		internal static Syncfusion.Styles.StaticData StaticData {
			get {
				return sd;
			}
		}

		/// <summary>
		/// Returns the same shared table as StaticData, so base-class code and internal callers see
		/// one property set.
		/// </summary>
		protected override Syncfusion.Styles.StaticData StaticDataStore {
			get {
				return sd;
			}
		}

		static GridGroupOptionsStyleInfoStore()
		{
			// The table is tied to both the store type and GridGroupOptionsStyleInfo, so it
			// describes the properties that GridGroupOptionsStyleInfo exposes.
			sd = new Syncfusion.Styles.StaticData(typeof(GridGroupOptionsStyleInfoStore), typeof(GridGroupOptionsStyleInfo), false);
			// String and int properties are registered with the short overload, and bool
			// properties with the longer one that passes (short)1 and true.
			CaptionTextProperty = sd.CreateStyleInfoProperty(typeof(string), "CaptionText");
			ShowAddNewRecordBeforeDetailsProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowAddNewRecordBeforeDetails", (short)1, true);
			ShowAddNewRecordAfterDetailsProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowAddNewRecordAfterDetails", (short)1, true);
			ShowCaptionProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowCaption", (short)1, true);
			ShowCaptionPlusMinusProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowCaptionPlusMinus", (short)1, true);
			ShowGroupHeaderProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowGroupHeader", (short)1, true);
			ShowGroupFooterProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowGroupFooter", (short)1, true);
			ShowSummariesProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowSummaries", (short)1, true);
			ShowColumnHeadersProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowColumnHeaders", (short)1, true);
			ShowStackedHeadersProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowStackedHeaders", (short)1, true);
			ShowFilterBarProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowFilterBar", (short)1, true);
			ShowFilterBarConditionProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowFilterBarCondition", (short)1, true);
			AllowExpressionFilterProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowExpressionFilter", (short)1, true);
			ShowFilterStatusMessageProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowFilterStatusMessage", (short)1, true);
			FilterStatusBarWidthProperty = sd.CreateStyleInfoProperty(typeof(int), "FilterStatusBarWidth");
			ShowFilterBarTextCellProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowFilterBarTextCell", (short)1, true);
			AllowActiveFilteringMode = sd.CreateStyleInfoProperty(typeof(bool), "AllowActiveFilteringMode", (short)1, true);
			FilterStatusBarCssClassProperty = sd.CreateStyleInfoProperty(typeof(string), "FilterStatusBarCssClass");
			// The registered names for the three filter dialog properties end in "Property",
			// unlike the others, so any lookup by name must use that exact string.
			FilterDialogAutoFormatProperty = sd.CreateStyleInfoProperty(typeof(string), "FilterDialogAutoFormatProperty");
			FilterDialogCssClassProperty = sd.CreateStyleInfoProperty(typeof(string), "FilterDialogCssClassProperty");
			FilterDialogStyleSheetProperty = sd.CreateStyleInfoProperty(typeof(string), "FilterDialogStyleSheetProperty");
			ShowFilterEmptyOptionProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowFilterEmptyOption", (short)1, true);
			ShowGroupSummaryWhenCollapsedProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowGroupSummaryWhenCollapsed", (short)1, true);
			ShowGroupIndentAsCoveredRangeProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowGroupIndentAsCoveredRange", (short)1, true);
			ShowGroupPreviewProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowGroupPreview", (short)1, true);
			ShowCaptionSummaryCellsProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowCaptionSummaryCells", (short)1, true);
			CaptionSummaryRowProperty = sd.CreateStyleInfoProperty(typeof(string), "CaptionSummaryRow");
			RepaintCaptionWhenItemsChangedProperty = sd.CreateStyleInfoProperty(typeof(bool), "RepaintCaptionWhenItemsChanged", (short)1, true);
			IsExpandedInitialValueProperty = sd.CreateStyleInfoProperty(typeof(bool), "IsExpandedInitialValue", (short)1, true);
			ShowEmptyGroupsProperty = sd.CreateStyleInfoProperty(typeof(bool), "ShowEmptyGroups", (short)1, true);
			AllowScrollCaptionBarProperty = sd.CreateStyleInfoProperty(typeof(bool), "AllowScrollCaptionBar", (short)1, true);
		}

		/// <summary>
		/// Creating a GridGroupOptionsStyleInfo here only runs that type's construction; the
		/// instance is discarded. The check skips the step once the shared table reports it is not
		/// empty.
		/// </summary>
		public GridGroupOptionsStyleInfoStore() {
			if (sd.IsEmpty)
				new GridGroupOptionsStyleInfo();
		}

		/// <summary>
		/// Deserialization path: the base constructor restores the stored values from info before
		/// the same empty-table check runs.
		/// </summary>
		protected GridGroupOptionsStyleInfoStore(SerializationInfo info, StreamingContext context) : base(info, context)  {
			if (sd.IsEmpty)
				new GridGroupOptionsStyleInfo();
		}

		/// <summary>
		/// The new store starts with no values of its own, and CopyTo fills it from this one, so
		/// changes to the clone do not reach the source store.
		/// </summary>
		public override object Clone()
		{
			StyleInfoStore c = new GridGroupOptionsStyleInfoStore();
			CopyTo(c);
			return c;
		}
	}
#endregion

    /// <summary>
    /// Extends the expandable converter so a GridPropertyTypeDefaultStyle can be written out as a
    /// constructor call and shows its properties in a fixed order.
    /// </summary>
    internal class  GridPropertyTypeDefaultStyleTypeConverter: ExpandableObjectConverter {
		public override bool CanConvertTo(ITypeDescriptorContext context, System.Type destinationType)
		{
			// Reporting InstanceDescriptor support is what lets design-time code serialization ask
			// ConvertTo for a constructor call.
			if (destinationType == typeof(InstanceDescriptor))
				return true;
			return base.CanConvertTo (context, destinationType);
		}
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor) && value is GridPropertyTypeDefaultStyle)
            {
                GridPropertyTypeDefaultStyle obj = (GridPropertyTypeDefaultStyle)value;
                // Only a public constructor taking a single string is looked up, and only Name is
                // passed to it. If no such constructor exists, the base converter handles the
                // request.
                ConstructorInfo ci = typeof(GridPropertyTypeDefaultStyle).GetConstructor(new Type[] { typeof(string) });
                if (ci != null)
                    return new InstanceDescriptor(ci, new object[] { obj.Name });
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The value must be non-null because GetType is called on it directly.
            PropertyDescriptorCollection col = TypeDescriptor.GetProperties(value.GetType(), attributes);
            // Name and Style are placed first in that order, and the remaining properties follow
            // in the collection's default order.
            return col.Sort(new string[] { "Name", "Style" });
        }

	}

}

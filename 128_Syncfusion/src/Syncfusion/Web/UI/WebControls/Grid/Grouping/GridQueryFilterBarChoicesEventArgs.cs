/*
 * Carries a grid column descriptor, an element and a flag into a cancelable event. Handlers can
 * change the flag and supply a set of filter bar values.
 */
using Syncfusion.ComponentModel;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	public sealed class GridQueryFilterBarChoicesEventArgs : SyncfusionCancelEventArgs
    {
        private GridColumnDescriptor column;
		private bool shouldCreateSummaryDescriptor;
		private Element element;
		/// <summary>
		/// The constructor leaves this null, so it is filled only when a handler assigns
		/// UniqueFilterBarValues.
		/// </summary>
		private object[] uniqueFilterBarValues;

		public GridQueryFilterBarChoicesEventArgs(GridColumnDescriptor column, bool shouldCreateSummaryDescriptor, Element element) : base()
		{
			this.column = column;
			this.shouldCreateSummaryDescriptor = shouldCreateSummaryDescriptor;
			this.element = element;
		}

		[TraceProperty(true)]
		public GridColumnDescriptor Column
		{
			get
			{
				return column;
			}
		}

		[TraceProperty(true)]
		public bool ShouldCreateSummaryDescriptor
		{
			get
			{
				return shouldCreateSummaryDescriptor;
			}
			// This is writable, unlike Column and Element, so a handler can override the value
			// passed to the constructor.
			set
			{
				shouldCreateSummaryDescriptor = value;
			}
		}

		public Element Element
		{
			get
			{
				return element;
			}
		}

		public object[] UniqueFilterBarValues
		{
			get
			{
				return uniqueFilterBarValues;
			}
			set
			{
				uniqueFilterBarValues = value;
			}
		}
	}
}

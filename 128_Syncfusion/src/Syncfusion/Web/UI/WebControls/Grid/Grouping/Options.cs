using System.ComponentModel;

using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
	/// <summary>
	/// Holds the display and behaviour options of the grouping grid.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal class Options 
	{
		private bool showFocusedBorder = false;

		protected IOptionsOwner owner;
		private bool showGroupDropArea = true;

		private bool showIndicator = true;
		private bool flatStyle = false;
		private bool hotTrack = false;
		private bool enableMultiSorting = true;

		private bool postBackOnFocusedChanged = false;

		private bool postBackOnRowDblClick = true;
		private bool confirmDelete = true;
		private bool excelEditMode = false;
		private bool enableGroupingButtons = false;

		internal Options(IOptionsOwner owner) 
		{
			this.owner = owner;
		}
    
		/// <summary>
		/// Specifies whether the group drop area is displayed. The group drop area is the space at
		/// the top of the grid used to define multiple column sorts and subtotals.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether the group drop area is displayed.")]
		public bool ShowGroupDropArea 
		{
			get 
			{
				return showGroupDropArea;
			}
			set 
			{
				// Setting the same value again neither stores nor notifies, so the owner sees only
				// real changes.
				if (showGroupDropArea != value) 
				{
					showGroupDropArea = value;
					// Display options that change the layout notify the owner; the sorting,
					// postback, delete-confirmation and edit-mode options below never do.
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Specifies whether the indicator panel is displayed. One can define a daughter visual indicators
		/// at the left side of the gruiding control. These indicartors can be like a current selected row,
		/// any errors occured with the associated row, hightlighted row, etc...
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether the Indicator panel is displayed in the grid control.")]
		public bool ShowIndicator 
		{
			get 
			{
				return showIndicator;
			}
			set 
			{
				if (showIndicator != value) 
				{
					showIndicator = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether a border with the specified color and style is drawn around the focused row.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), Description("Determines whether a border with a specified color and style is drawn around the focused row.")]
		public bool ShowFocusedBorder 
		{
			get 
			{
				return showFocusedBorder;
			}
			set 
			{
				if (showFocusedBorder != value) 
				{
					showFocusedBorder = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether the grid is displayed using a flat style of drawing.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), Description("Determines whether the grid control is displayed using a flat style of drawing.")]
		public bool FlatStyle 
		{
			get 
			{
				return flatStyle;
			}
			set 
			{
				if (flatStyle != value) 
				{
					flatStyle = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether or not the Hot Track feature is enabled.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), Description("Determines whether the Hot Track feature is enabled.")]
		public bool HotTrack 
		{
			get 
			{
				return hotTrack;
			}
			set 
			{
				if (hotTrack != value) 
				{
					hotTrack = value;
					OptionChanged();
				}
			}
		}
        
		/// <summary>
		/// Specifies whether the grid allows multiple column sorts. If multiple column sorts is enabled, 
		/// the end user must hold down the <c>&lt;Ctrl&gt;</c> key while clicking
		/// on a column header to initiate a multiple column sort.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether the end user can perform sorting by multiple columns of the grid control.")]
		public bool AllowMultiSorting 
		{
			get 
			{
				return enableMultiSorting;
			}
			set 
			{
				if (enableMultiSorting != value) 
				{
					// This setter changes the flag without calling OptionChanged, so the owner is
					// not told.
					enableMultiSorting = value;
				}
			}
		}
        
		/// <summary>
		/// Determines whether a postback is generated each time focus moves to another
		/// row within the current page.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), Description("Specifies a value indicating whether a postback is generated each time focus shifts to another row within the current page.")]
		public bool PostBackOnFocusedChanged 
		{
			get 
			{
				return postBackOnFocusedChanged;
			}
			set 
			{
				if (postBackOnFocusedChanged != value)
				{
					postBackOnFocusedChanged = value;
				}
			}
		}

		/// <summary>
		/// Determines whether a postback is generated when the end user clicks twice on a row.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether a postback is generated when the end user clicks twice on a row.")]
		public bool PostBackOnRowDblClick 
		{
			get 
			{
				return postBackOnRowDblClick;
			}
			set 
			{
				if (postBackOnRowDblClick != value) 
				{
					postBackOnRowDblClick = value;
				}
			}
		}

		/// <summary>
		/// Determines whether the grouping buttons within the column header. The grouping button allow the user
		/// to use group by feature.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(false), Description("Specifies a value indicating whether grouping buttons are displayed within column headers.")]
		public bool ShowHeaderGroupingIndicators 
		{
			get 
			{
				return enableGroupingButtons;
			}
			set 
			{
				 if (enableGroupingButtons != value) 
				{
					enableGroupingButtons = value;
					OptionChanged();
				}
			}
		}

		/// <summary>
		/// Determines whether to display a confirmation dialog when the end user tries to delete a row from the grid.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether to display a confirmation dialog when the end user tries to delete a row from the grid.")]
		internal bool ConfirmDelete
		{
			get 
			{
				return confirmDelete;
			}
			set 
			{
				if (confirmDelete != value) 
				{
					confirmDelete = value;
				}
			}
		}

		/// <summary>
		/// Determines whether to allow cellwise editing when the end user tries to edit a cell from the grid.
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(true), Description("Specifies a value indicating whether to allow cellwise editing when the end user tries to edit a cell from the grid.")]
		internal bool ExcelEditMode
		{
			get 
			{
				return excelEditMode;
			}
			set 
			{
				if (excelEditMode != value) 
				{
					excelEditMode = value;
				}
			}
		}

		/// <summary>
		/// Resets any properties settings of the <see cref="Options"/> object.
		/// </summary>
		public void Clear() 
		{
			ClearInternal();
		}



		// helper methods
		protected void OptionChanged() 
		{
			// An Options object without an owner still keeps its values; change notification is
			// only skipped.
			if (owner != null)
 				owner.OnOptionsChanged();
		}

		protected virtual void ClearInternal() 
		{
			// Clearing sets every flag to false, including those whose default is true, so Clear
			// does not restore defaults, and it raises no change notification.
			showGroupDropArea = false;
			showIndicator = false;
			showFocusedBorder = false;
			flatStyle = false;
			hotTrack = false;
			enableMultiSorting = false;
			postBackOnFocusedChanged = false;
			postBackOnRowDblClick = false;
			confirmDelete = false;
			enableGroupingButtons = false;
		}
	}
}

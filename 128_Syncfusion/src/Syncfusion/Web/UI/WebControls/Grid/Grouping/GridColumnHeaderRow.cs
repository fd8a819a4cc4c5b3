using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using Syncfusion.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
     /// Contains the ColumnHeaderCells of ColumnHeaderSection in a GridGroupingControl.
     /// </summary>
    public class GridColumnHeaderRow : Syncfusion.Grouping.ColumnHeaderRow, IGridTableCellAppearanceSource
	{
        /// <summary>
	    /// Create GridColumnHeaderRow Object with specified Parent Element.
	    /// </summary>
	    /// <param name="parent">ColumnHeaderSection to which this ColumnHeaderRow belongs.
	    /// </param>
        public GridColumnHeaderRow(ColumnHeaderSection parent)
            : base(parent)
        {
		}

        /// <summary>
	    /// Releases unmanaged resources and performs other cleanup operations.
        ///<para>
	    /// True to release both managed and unmanaged resources; false to release only
		///unmanaged resources.
	    ///</para>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
			// This runs whether or not disposing is true. Clearing the field means a later read of
			// Appearance builds a fresh object.
			if (appearance != null)
				appearance.Dispose();
		    appearance = null;

            base.Dispose(disposing);
        }

		/// <summary>
		/// Get the Parent GridTableDescriptor to which ColumnHeaderRow belongs.
		/// </summary>
		[Browsable(false), XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden) ]
		public new GridTableDescriptor ParentTableDescriptor
		{
			get { return (GridTableDescriptor)base.ParentTableDescriptor; }
		}
        /// <summary>
		/// Get the Engine to which ColumnHeaderRow belongs.
		/// </summary>
        public new GridEngine Engine
        {
            get { return (GridEngine)base.Engine; }
        }

        /// <summary>
		/// Get the EngineTable to which ColumnHeaderRow belongs.
		/// </summary>
        public  new GridTable EngineTable
        {
            get { return (GridTable)base.EngineTable; }
        }
		/// <summary>
		/// Get the Parent GridRecord to which ColumnHeaderRow belongs.
		/// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore]
        public new GridRecord ParentRecord
        {
            get { return (GridRecord)base.ParentRecord; }
        }

		/// <summary>
		/// Get the Parent GridChildTable to which ColumnHeaderRow belongs.
		/// </summary>
    	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore]
	    public  new GridChildTable ParentChildTable
		{
		    get { return (GridChildTable) base.ParentChildTable; }
		}

		/// <summary>
		/// Get or Set the GridTable to which ColumnHeaderRow belongs.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore]
		public  new GridTable ParentTable
		{
			get { return (GridTable) base.ParentTable; }
            set { base.ParentTable = value; }
		}

        #region Appearance
		/// <summary>
		/// return the base appearance
		/// </summary>
        public GridTableCellAppearance GetBaseAppearance()
        {
            // The walk starts at the parent, not at this row. It returns the first ancestor whose
            // appearance is modified, skips ancestors whose appearance is unmodified, and returns
            // null when no ancestor qualifies.
            for (Element e = ParentElement; e != null; e = e.ParentElement)
            {
                if (e is IGridTableCellAppearanceSource && ((IGridTableCellAppearanceSource)e).ShouldSerializeAppearance())
                    return ((IGridTableCellAppearanceSource)e).GetAppearance();
            }

            return null;
        }

		/// <summary>
		/// Gets a readonly appearance
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore, Browsable(false)]
        public GridTableCellAppearance ReadOnlyAppearance
        {
            get 
            {
                // This reads the field rather than the property, so it never creates an
                // appearance. Once an appearance exists, it is returned even if unmodified, and
                // the parent's look is no longer used.
                if (appearance == null)
                    return GetBaseAppearance();
                else
                    return Appearance;
            }
        }

		/// <summary>
		/// Gets or sets the appearance for individual cell range.
		///	</summary>
		///	<value>The GridTableCellAppearance that defines the appearance and style used 
		///	for this individual cell range. The default object uses the 
		///	appearance properties from the grid.
		///	</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GridTableCellAppearance Appearance
		{
			get  
            {
                // Reading this property always creates an appearance owned by this row. That
                // object is disposed with the row.
                if (appearance == null)
                    appearance = new GridTableCellAppearance(this);

                return appearance;
            }

            set 
            {
                // The values are copied rather than the reference kept, so the object passed in
                // stays with its owner. Null resets instead of clearing the field.
                if (value != null)
                    Appearance.InitializeFrom(value);
                else
                    ResetAppearance();
            }
		}

		/// <summary>
		/// Determines if the Appearance property contains a modified value.
		///	</summary>
		public bool ShouldSerializeAppearance()
		{
            // An appearance that exists but is unmodified counts as unset. Rows below it then look
            // past this row when finding their base appearance.
            return appearance != null && appearance.IsModified;
		}

		/// <summary>
		/// Resets the Appearance property to its default value.
		///	</summary>
		public void ResetAppearance()
		{
            // This never creates an appearance; with no field set, there is nothing to reset.
            if (appearance != null && appearance.IsModified)
                appearance.Reset();
		}
        #endregion

		#region IGridTableCellAppearanceSource Members

		GridTableCellAppearance IGridTableCellAppearanceSource.GetAppearance()
		{
			// This goes through the property, so asking for the appearance through the interface
			// creates one.
			return Appearance;
		}

		/// <summary>
		/// Change events are not passed on from this row.
		/// </summary>
		void IGridTableCellAppearanceSource.RaiseAppearanceChanged(GridTableCellStyleInfoChangedEventArgs e)
		{
			
		}

		void IGridTableCellAppearanceSource.RaiseAppearanceChanging(GridTableCellStyleInfoChangedEventArgs e)
		{
		}


        #endregion

        /// <summary>
        /// Null until Appearance is read or assigned, and again after Dispose.
        /// </summary>
        GridTableCellAppearance appearance;
  }// End of ColumnHeaderRow
}// End of Syncfusion.Web.UI.WebControls.Grid.Grouping

using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.Script.Serialization;
using Syncfusion.Grouping;
using Table = System.Web.UI.WebControls.Table;
using System.Collections;
using Syncfusion.Iss.CommonObjectModel;
using System.Reflection;


namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Renders an HTML table whose colgroup precedes the rows, and registers the client-side cell
    /// editing component when the grid is in Excel edit mode.
    /// </summary>
    public class TableWithColGroups : Table, IScriptControl, IScriptProviderService
    {
        #region Variables
        TableColGroup colGroup;
        GridGroupingControl gridControl;
        private string tableId = string.Empty;
        #endregion

        #region Constructor
        public TableWithColGroups(GridGroupingControl gridControl, string tableId)
        {
            this.gridControl = gridControl;
            this.tableId = tableId;
            // Fixed layout makes the browser size columns from the colgroup widths instead of the
            // cell contents, and hidden overflow keeps long values from widening the cells.
            if (gridControl.TableLayoutMode == TableLayoutMode.Fixed)
            {
                this.Style.Add("overflow", "hidden");
                this.Style.Add("table-layout", "fixed");
            }
        }
        #endregion

        #region Properties
        public TableColGroup ColGroup
        {
            get { return this.colGroup; }
            set { this.colGroup = value; }
        }
        #endregion

        #region IScriptProviderService Members

        bool IScriptProviderService.RefreshNeedsScript
        {
            get
            {
                // Always true, so a callback refresh always asks this control for its registration
                // script.
                return true;
            }
        }

        private bool IsScriptManagerPresent
        {
            get
            {

                // ScriptManager.GetCurrent returns null when the page has no ScriptManager, and
                // every registration below is skipped in that case.
                return ScriptManager.GetCurrent(Page) != null;

            }
        }

        #endregion

        #region System.Web.UI.IScriptControl Implementation

        /// <summary>
        /// Gets the script control descriptor that represents the current type of script control, 
        /// plus the client components that belong to the control.
        /// </summary>
        /// <returns>
        /// An iterator object that contains a ScriptControlDescriptor object 
        /// and each ScriptComponentDescriptor object associated with the script control.
        /// </returns>
        IEnumerable<System.Web.UI.ScriptDescriptor> IScriptControl.GetScriptDescriptors()
        {

            #region ExcelEditHandler

            // Without Excel edit mode the iterator yields nothing, so no client component is
            // created and a callback gets an empty script.
            if (gridControl.ExcelEditMode)
            {
                System.Web.UI.ScriptControlDescriptor descriptor = new TableWithColGroups.ExcelEditDescriptor("Syncfusion.Web.UI.WebControls.Grid.Grouping.ClientObjectModel", tableId);

                descriptor.AddProperty("GridId", this.gridControl.ClientID);
                if (this.gridControl.TableOptions.ShowRowHeader)
                    descriptor.AddProperty("ShowRowHeader", 1);
                else
                    descriptor.AddProperty("ShowRowHeader", 0);
                // HeaderEditMode is only sent when it is true, so the client must treat a missing
                // value as false.
                if (this.gridControl.HeaderExcelEdit != false)
                    descriptor.AddProperty("HeaderEditMode", true);

                if (gridControl.ClientSideOnCellValidate != string.Empty)
                    descriptor.AddEvent("OnCellValidate", gridControl.ClientSideOnCellValidate);

                // AutoUpdate is only sent when it is false, so the client must treat a missing
                // value as true.
                if (this.gridControl.ExcelEditAutoUpdate != true)
                    descriptor.AddProperty("AutoUpdate", this.gridControl.ExcelEditAutoUpdate);

                if (this.gridControl.HeaderExcelEdit)
                    descriptor.AddProperty("HeaderTypeCollection", new JavaScriptSerializer().Serialize(this.gridControl.HeaderTypeCollection));


                // Always true here because the outer check already passed.
                if (gridControl.ExcelEditMode)
                {
                    descriptor.AddProperty("ExcelEditMode", gridControl.ExcelEditMode);
                    descriptor.AddProperty("CellTypeCollection", new JavaScriptSerializer().Serialize(this.gridControl.CellTypesCollection));
                    descriptor.AddProperty("SaveEmpty", new JavaScriptSerializer().Serialize(gridControl.SaveEmpty));
                    IDictionary<string, string> maxLengthCollection = new Dictionary<string, string>();
                    IDictionary<string, bool> enableCheckCollection = new Dictionary<string, bool>();
                    IDictionary<string, string> columnformatCollection = new Dictionary<string, string>();
                    // The three per-column maps are keyed by MappingName, and Dictionary.Add
                    // throws if two columns share a mapping name.
                    foreach (GridColumnDescriptor column in gridControl.TableDescriptor.Columns)
                    {
                        // MaxLength and Format are sent as strings, so the client receives values
                        // like "50" rather than numbers.
                        maxLengthCollection.Add(column.MappingName, column.Appearance.AnyRecordFieldCell.MaxLength.ToString());
                        columnformatCollection.Add(column.MappingName, column.Appearance.AnyRecordFieldCell.Format.ToString());

                        enableCheckCollection.Add(column.MappingName, column.AutoCheckBox);

                    }
                    descriptor.AddProperty("MaxLengthCollection", new JavaScriptSerializer().Serialize(maxLengthCollection));
                    descriptor.AddProperty("EnableCheckBoxCollection", new JavaScriptSerializer().Serialize(enableCheckCollection));
                    descriptor.AddProperty("ColumnFormatcollection", new JavaScriptSerializer().Serialize(columnformatCollection));

                }
                
                // At most one descriptor is yielded, and it is bound to the table element id
                // passed to the constructor.
                yield return descriptor;

            }
        #endregion

        }


	   /// <summary>
        /// Gets an enumeration of System.Web.UI.ScriptReference objects as a script reference 
        /// that loads client script libraries associated with the script control.
        /// </summary>
        /// <returns>
        /// An enumeration of System.Web.UI.ScriptReference objects that 
        /// represent the script references that are required by the script control.
        /// </returns>
        IEnumerable<ScriptReference> IScriptControl.GetScriptReferences()
        {
            #region ExcelEditHandler

            // The script reference is returned even when Excel edit mode is off, so the script
            // file loads regardless of the mode.
            yield return new ScriptReference(GetScripts("EssentialGridExcelEdit.js"));
        #endregion

        }

        #region IScriptProviderService Members

        /// <summary>
        /// Builds the registration script that a callback response runs, because callbacks skip the
        /// ScriptManager registration done in OnPreRender and Render.
        /// </summary>
        string IScriptProviderService.GetCallbackResultScript()
        {
            string script = string.Empty;
            IEnumerable<ScriptDescriptor> descriptors = ((IScriptControl)this).GetScriptDescriptors();
            if (descriptors != null)
            {
                // The foreach casts each descriptor to ExcelEditDescriptor, which holds because
                // GetScriptDescriptors only yields that type.
                foreach (ExcelEditDescriptor item in descriptors)
                {
                    script += item.GetRegisteredScripts();
                }
            }
            return script;
        }
        #endregion

        #endregion

        #region Protected members

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Child controls are rebuilt on postback and callback so that their state exists
            // before rendering.
            if (this.Page.IsPostBack || this.Page.IsCallback)
            {
                this.EnsureChildControls();
            }
            // Callbacks do not run ScriptManager registration; their script comes from
            // GetCallbackResultScript instead.
            if (IsScriptManagerPresent && !Page.IsCallback)
            {

                // Registration has to happen in PreRender, because ScriptManager throws if
                // RegisterScriptDescriptors is called in Render for a control that was not
                // registered first.
                ScriptManager.GetCurrent(Page).RegisterScriptControl<TableWithColGroups>(this);
           
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The table markup is written before the descriptors are registered, so the element
            // exists when the client component binds to it.
            base.Render(writer);
            if (IsScriptManagerPresent && !Page.IsCallback)
            {
                
                ScriptManager.GetCurrent(Page).RegisterScriptDescriptors(this);
            }
        }

        /// <summary>
        /// The colgroup must be written inside the table tag and before any rows, or browsers
        /// ignore the widths.
        /// </summary>
        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (colGroup != null)
            {
                colGroup.Render(writer);
            }
            base.RenderContents(writer);
        }
        #endregion

        #region Private members

        private string GetScripts(string resourceName)
        {
            if (this.Page != null)
            {
                
                    // The resource name must match the embedded script's full manifest name in
                    // this assembly.
                    return this.Page.ClientScript.GetWebResourceUrl(typeof(TableWithColGroups), "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts." + resourceName);

            }

            // A single space is returned when there is no Page, not an empty string, so
            // ScriptReference gets a non-empty path.
            return " ";
        }

        #endregion

        

        /// <summary>
        /// Exposes the generated registration script so that callback responses can run it outside
        /// the ScriptManager.
        /// </summary>
        class ExcelEditDescriptor : ScriptControlDescriptor
        {
            public ExcelEditDescriptor(string type, string elementID) : base(type, elementID) { }
            public string GetRegisteredScripts()
            {
                return GetScript();
            }
            protected override string GetScript()
            {
                string strScript = base.GetScript();
                // Replaces the $get shortcut with the plain DOM call, so the callback script does
                // not rely on the $get shortcut being defined.
                strScript = strScript.Replace("$get", "document.getElementById");
                return strScript;
            }
        }



    }
    /// <summary>
    /// Cols is an untyped ArrayList, and Render casts each item to TableColGroupCol, so any other
    /// item type throws during rendering.
    /// </summary>
    public class TableColGroup
    {
        private ArrayList cols = new ArrayList();
        public ArrayList Cols
        {
            get { return this.cols; }
        }
        public void Render(HtmlTextWriter writer)
        {
            writer.Write("<colgroup>");
            foreach (TableColGroupCol col in this.Cols)
            {
                col.Render(writer);
            }
            writer.Write("</colgroup>");
        }
    }
    public class TableColGroupCol
    {
        /// <summary>
        /// -1 means no explicit width; a width of 0 is still written as 0px.
        /// </summary>
        private int width = -1;
        public TableColGroupCol(int width)
        {
            this.width = width;
        }
        public void Render(HtmlTextWriter writer)
        {
            if (width != -1)
            {
                // For example, a width of 120 renders as <col style="width:120px">.
                writer.Write("<col style=\"width:{0}px\">", width.ToString());
            }
            else
            {
                writer.Write("<col>");
            }
        }
    }
    internal class GridColumnInfo
    {
        public int index;
        public string colType;
        public string Name = string.Empty;

        public GridColumnInfo(int index, string colType)
        {
            this.index = index;
            this.colType = colType;
        }
        public GridColumnInfo(int index, string colType, string name) : this(index, colType)
        {
            Name = name;
        }

        /// <summary>
        /// Produces strings like "3+System.String", joining the index and type with a plus sign.
        /// </summary>
        public override string ToString() { return index.ToString() + "+" + colType; }
    }
}

///<summary>This namespace provides classes that load the data from .NET data source controls through the shared data source model for the GridGroupingControl.<br/> <b>Namespace:</b> Syncfusion.Web.UI.WebControls.Grid.Grouping <br/>  <b>Assembly:</b> Syncfusion.Grid.Grouping.Web</summary>
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// This is the data source used to bind data to each query.
    /// You can inherit this class to create custom dynamic property data source for each query.
    /// </summary>

    public class SourceListDataSource : System.Collections.IDictionary
    {

        #region Private members
        // datasource
        private GridGroupingControl m_ggc = null;
        private IList m_list = null;

        /// <summary>
        /// Maps each query name to the id of the page data source control it was added from.
        /// </summary>
        private System.Collections.Hashtable m_TableSource = new System.Collections.Hashtable();

        #endregion

        #region Public Properties

        internal System.Collections.Hashtable TableSource
        {
            get { return m_TableSource; }
            set { m_TableSource = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes, a new instance of <see cref="SourceListDataSource"/>
        /// </summary>
        /// <param name="ggc"> The GridGroupingControl associated with this <see cref="SourceListDataSource"/>.</param>

        public SourceListDataSource(GridGroupingControl ggc)
        {
            if (ggc == null)
            {
                throw new ArgumentNullException("ggc");
            }
            m_ggc = ggc;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Binds the respecetive of property provided in QueryDescriptor
        /// </summary>

        public void Add(string name, string source)
        {
            // Page.FindControl searches only the page's own naming container, so data source
            // controls inside other naming containers are not found.
            Control control = m_ggc.Page.FindControl(source);
            if (control == null)
            {
                throw new Exception(m_ggc.TableDescriptor.Localization.DataSourceException);
            }
            if (control is IDataSource)
            {
                IDataSource webDs = control as IDataSource;
                DataSourceView dcv = webDs.GetView("DefaultView");
                // The select callback runs synchronously for the standard data source controls,
                // which is what lets m_list be read straight after this call.
                dcv.Select(DataSourceSelectArguments.Empty, new DataSourceViewSelectCallback(DSVSelect));

                // m_list keeps its value from the previous Add, so if this select does not call
                // back, the previous list gets registered under the new name.
                if (m_list != null)
                {
                    // The list goes to the engine's set while the name-to-source mapping is kept
                    // here, and Hashtable.Add throws on a duplicate name.
                    m_ggc.Engine.SourceListSet.Add(name, m_list);
                    m_TableSource.Add(name, source);
                }
                else
                {
                    throw new ArgumentException(m_ggc.TableDescriptor.Localization.IListException);
                }
            }
            else
            {
                throw new ArgumentException(m_ggc.TableDescriptor.Localization.IDataSourceException);
            }
        }



        /// <summary>
        /// Gets the collection of table in QueryDescriptor
        /// </summary>

        public DataSourceView GetDSV(string name)
        {
            DataSourceView dcv = null;
            if (m_ggc.SourceListSet.Contains(name))
            {
                // Looks the id up in the grid's SourceListSet, not in the TableSource of this
                // instance.
                Control control = m_ggc.Page.FindControl(m_ggc.SourceListSet[name] as string);
                if (control == null)
                {
                    throw new Exception(m_ggc.TableDescriptor.Localization.DataSourceException);
                }
                if (control is IDataSource)
                {
                    IDataSource webDs = control as IDataSource;
                    dcv = webDs.GetView("DefaultView");
                }
            }
            // Returns null when the name is unknown or the control is not an IDataSource.
            return dcv;
        }

        private void DSVSelect(IEnumerable coll)
        {
            if (coll is System.Data.DataView)
            {
                // A DataView is kept as it is; any other result is wrapped, and a non-ICollection
                // result passes null to the wrapper.
                m_list = coll as System.Data.DataView;
            }
            else
            {
                m_list = new CollectionWrapper(coll as ICollection);
            }
        }

        #endregion

        #region IDictionary Members

        /// <summary>
        ///  Adds an element with the provided key and value to the System.Collections.IDictionary object.
        /// </summary>
        public void Add(object key, object value)
        {
            // Null keys or values are silently ignored rather than throwing as IDictionary
            // normally would.
            if ((key != null) && (value != null))
            {
                Add(key.ToString(), value.ToString());
            }
        }

        /// <summary>
        ///  Removes all elements from the System.Collections.IDictionary object.
        ///  </summary>
        public void Clear()
        {
            // Only the name mapping is cleared; lists already added to the engine's SourceListSet
            // stay there.
            m_TableSource.Clear();
        }

        /// <summary>
        /// Determines whether the System.Collections.IDictionary object contains an element
        /// with the specified key.
        /// </summary>
        public bool Contains(object key)
        {
            return m_TableSource.Contains(key);
        }
        
        System.Collections.IDictionaryEnumerator System.Collections.IDictionary.GetEnumerator()
        {
            return m_TableSource.GetEnumerator();
        }

        /// <summary>
        /// Gets a value indicating whether the System.Collections.IDictionary object has a
        /// fixed size
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the System.Collections.IDictionary object is
        /// read-only.
        /// </summary>

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets an System.Collections.ICollection object containing the keys of the System.Collections.IDictionary
        /// object.
        /// </summary>

        public ICollection Keys
        {
            get
            {
                return m_TableSource.Keys;
            }
        }

        /// <summary>
        /// Removes the element with the specified key from the System.Collections.IDictionary
        /// object.
        /// </summary>
        public void Remove(object key)
        {
            m_TableSource.Remove(key);
        }

        /// <summary>
        /// Gets an ICollection object containing the values in the IDictionary object.
        /// </summary>
        public ICollection Values
        {
            get
            {
                return m_TableSource.Values;
            }
        }

        /// <summary>
        ///  Gets or sets the element with the specified key.
        /// </summary>
        public object this[object key]
        {
            get
            {
                return m_TableSource[key];
            }
            set
            {
                // The indexer setter uses Add, so assigning an existing key throws instead of
                // replacing it, and it skips the data source binding done by Add(string, string).
                m_TableSource.Add(key, value);
            }
        }

        #endregion

        #region ICollection Members

        /// <summary>
        /// Copies the System.Collections.ICollection elements to a one-dimensional System.Array
        /// object, starting at the specified index in the array.
        /// </summary>

        public void CopyTo(Array array, int index)
        {
            m_TableSource.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.ICollection.
        /// </summary>
        public int Count
        {
            get
            {
                return m_TableSource.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the System.Collections.ICollection is
        /// synchronized (thread safe).
        /// </summary>

        public bool IsSynchronized
        {
            get
            {
                return m_TableSource.IsSynchronized;
            }
        }

        /// <summary>
        ///  Gets an object that can be used to synchronize access to the System.Collections.ICollection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return m_TableSource.SyncRoot;
            }

        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>

        public IEnumerator GetEnumerator()
        {
            return m_TableSource.GetEnumerator();
        }

        #endregion
    }


    /// <summary>
    /// EventArgs class that holds the information of SerializationEvent.
    /// </summary>
    public class SerializationEventArgs : System.EventArgs
    {
        /// <summary>
        /// To get or set DataSource value.
        /// </summary>
        public object DataSource { get; set; }
        /// <summary>
        /// To get or set the way to handle the SeriializationEvent.
        /// </summary>
        public bool IsHandled { get; set; }
        /// <summary>
        /// To get or serialized value,who need to handled.
        /// </summary>
        public string SerializedValue { get; set; }
        /// <summary>
        /// To get or set the type in whoch the value is serialized.
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// Enum to set whether it as an method selection or URL selection
        /// </summary>
        public ConvertionType ConvertionType { get; set; }
    }

    /// <summary>
    /// Drag and Drop Events Argument
    /// </summary>
    public class GridDragDropEventArgs : System.EventArgs
    {
        private List<Record> recordsCollection;
        private string targetElementId;
        /// <summary>
        /// Record in which the rows are dragged and dropped.
        /// </summary>
        public List<Record> DraggedItems
        {
            get { return recordsCollection; }
        }
        /// <summary>
        /// ID of the target element where the rows are dragged and dropped.
        /// </summary>
        public string TargetHtmlElementId
        {
            get { return targetElementId; }
        }

        /// <summary>
        /// Constructor for the <see cref="GridDragDropEventArgs"/> class
        /// </summary>
        /// <param name="recordsCollection">Records in which the rows are dragged and dropped</param>
        /// <param name="targetElementId">ID of the target element where the rows are dragged and dropped</param>
        public GridDragDropEventArgs(List<Record> recordsCollection, string targetElementId)
        {
            this.recordsCollection = recordsCollection;
            this.targetElementId = targetElementId;
        }
    }
}

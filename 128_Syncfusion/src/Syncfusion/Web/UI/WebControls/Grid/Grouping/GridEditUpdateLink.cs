/*
 * A WebControl placed in a grid cell's item template that builds Edit, Delete, Update, Insert,
 * Cancel and New links for that cell's row and handles their postbacks. CreateChildControls climbs
 * the parent chain to the enclosing GridCellTemplated and picks the links from the grid's editing
 * state and the row kind. Each link's href posts back one of four command strings.
 * RaisePostBackEvent climbs the same chain, raises Click with the row and record, and then calls
 * the matching table operation. A row without a record renders as a single non-breaking space.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;
using System.Web.Security;
using Syncfusion.Windows.Forms.Grid;
using Syncfusion.Grouping;
using System.ComponentModel.Design.Serialization;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
    /// <summary>
    /// Represents Edit/Update and Delete link buttons in a <see cref="GridGroupingControl"/>.
    /// </summary>
    [ToolboxData("<{0}:GridRowEditUpdateLink runat=server></{0}:GridRowEditUpdateLink>")]
    [ToolboxBitmap(typeof(GridRowEditUpdateLink), "ToolboxIcons.GridRowEditUpdateLink.bmp")]
    public class GridRowEditUpdateLink : WebControl, IPostBackEventHandler

    {
        /// <summary>
        /// Occurs when the Edit/Update, Delete or Cancel link button is clicked.
        /// </summary>
        public event System.EventHandler<GridRowEditUpdateEventArgs> Click
        {
            add
            {
                // Handlers live in the control's inherited Events list under the EventClick key,
                // and OnClick reads the combined delegate back from that list.
                Events.AddHandler(EventClick, value);
            }
            remove
            {
                Events.RemoveHandler(EventClick, value);
            }
        }

        /// <summary>
        /// Held in a plain field rather than ViewState, so it keeps only the value from markup or
        /// the current request. It also controls the Update/Insert and Cancel links shown while the
        /// row is being edited, not only the Edit link.
        /// </summary>
        private bool m_bShowEditLink = true;
        /// <summary>
        /// Specify Whether To Show Edit Link Button
        /// </summary>
        [Description("Specify whether to show Edit link button.")]
        [Category("Behavior"),
            Browsable(true),
            DefaultValue(true)]
        public bool ShowEditLink
        {
            get { return m_bShowEditLink; }
            set { m_bShowEditLink = value; }
        }

        /// <summary>
        /// Checked only for rows not in edit mode; while a row is edited, no Delete link is built
        /// regardless of this value.
        /// </summary>
        private bool m_bShowDeleteLink = true;
        /// <summary>
        /// Specify Whether To Show Delete Link Button
        /// </summary>
        [Description("Specify whether to show Delete link button.")]
        [Category("Behavior"),
            Browsable(true),
            DefaultValue(true)]
        public bool ShowDeleteLink
        {
            get { return m_bShowDeleteLink; }
            set { m_bShowDeleteLink = value; }
        }

        /// <summary>
        /// Used as the anchor text only when EditImageUrl is an empty string; otherwise the image
        /// replaces the text entirely.
        /// </summary>
        private string m_sEditLinkText = "Edit";
        /// <summary>
        /// Specify Text Which Should Be Displayed On Edit Link Button
        /// </summary>
        [Description("Specify text to display on Edit link button.")]
        [Category("Behavior"),
            Browsable(true),
            DefaultValue("Edit")]
        public string EditLinkText
        {
            get { return m_sEditLinkText; }
            set { m_sEditLinkText = value; }
        }

        private string m_sDeleteLinkText = "Delete";
        /// <summary>
        /// Specify Text Which Should Be Displayed On Delete Link Button
        /// </summary>
        [Description("Specify text to display on Delete link button.")]
        [Category("Appearance"),
            Browsable(true),
            DefaultValue("Delete")]
        public string DeleteLinkText
        {
            get { return m_sDeleteLinkText; }
            set { m_sDeleteLinkText = value; }
        }

        /// <summary>
        /// The Insert link posts the same UPDATE_RECORD argument as the Update link, so clicking it
        /// ends the edit and raises Click with "Update".
        /// </summary>
        private string m_sInsertLinkText = "Insert";
        /// <summary>
        /// Specifies Text UI Which Should Be Displayed on Insert Link Button
        /// </summary>
        [Description("Specify text to display on Insert link button.")]
        [Category("Appearance"),
            Browsable(true),
            DefaultValue("Insert")]
        public string InsertLinkText
        {
            get { return m_sInsertLinkText; }
            set { m_sInsertLinkText = value; }
        }

        /// <summary>
        /// The New link posts the START_EDIT argument, so clicking it begins an edit and raises
        /// Click with "Edit".
        /// </summary>
        private string m_sNewRecordLinkText = "New";
        /// <summary>
        /// Specify Text Which Should Be Displayed on New Link Button
        /// </summary>
        [Description("Specify text to display on New link button.")]
        [Category("Appearance"),
            Browsable(true),
            DefaultValue("New")]
        public string NewRecordLinkText
        {
            get { return m_sNewRecordLinkText; }
            set { m_sNewRecordLinkText = value; }
        }

        private string m_sUpdateLinkText = "Update";
        /// <summary>
        /// Specify Text Which Should Be Displayed on Update Link Button
        /// </summary>
        [Description("Specify text to display on Update link button.")]
        [Category("Appearance"),
            Browsable(true),
            DefaultValue("Update")]
        public string UpdateLinkText
        {
            get { return m_sUpdateLinkText; }
            set { m_sUpdateLinkText = value; }
        }

        private string m_sCancelLinkText = "Cancel";
        /// <summary>
        /// Specify Text Which Should Be Displayed on Cancel Link Button
        /// </summary>
        [Description("Specify text to display on Cancel link button.")]
        [Category("Appearance"),
            Browsable(true),
            DefaultValue("Cancel")]
        public string CancelLinkText
        {
            get { return m_sCancelLinkText; }
            set { m_sCancelLinkText = value; }
        }

        /// <summary>
        /// A non-empty value makes CreateLinkButton put an image inside the anchor instead of
        /// EditLinkText.
        /// </summary>
        private string m_sEditImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The Edit Link Button.
        /// </summary>
        [Description("Specifies image Url for Edit link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string EditImageUrl
        {
            get { return m_sEditImageUrl; }
            set { m_sEditImageUrl = value; }
        }

        private string m_sDeleteImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The Delete Link Button.
        /// </summary>
        [Description("Specifies image Url for Delete link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string DeleteImageUrl
        {
            get { return m_sDeleteImageUrl; }
            set { m_sDeleteImageUrl = value; }
        }

        private string m_sInsertImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The Insert Link Button.
        /// </summary>
        [Description("Specifies image Url for Insert link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string InsertImageUrl
        {
            get { return m_sInsertImageUrl; }
            set { m_sInsertImageUrl = value; }
        }

        private string m_sNewRecordImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The New Link Button
        /// </summary>
        [Description("Specifies image Url for New link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string NewRecordImageUrl
        {
            get { return m_sNewRecordImageUrl; }
            set { m_sNewRecordImageUrl = value; }
        }

        private string m_sUpdateImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The Update Link Button
        /// </summary>
        [Description("Specifies image Url for Update link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string UpdateImageUrl
        {
            get { return m_sUpdateImageUrl; }
            set { m_sUpdateImageUrl = value; }
        }

        private string m_sCancelImageUrl = string.Empty;
        /// <summary>
        /// Specify the Url To An Image Which Should Be Displayed On The Cancel Link Button
        /// </summary>
        [Description("Specifies image Url for Cancel link button.")]
        [Category("Appearance")]
        [UrlProperty()]
        public string CancelImageUrl
        {
            get { return m_sCancelImageUrl; }
            set { m_sCancelImageUrl = value; }
        }

        /// <summary>
        /// Applied to every generated anchor when not an empty string; an empty value leaves the
        /// anchors without a class.
        /// </summary>
        private string m_sLinkButtonCssClass = string.Empty;
        /// <summary>
        /// Specify the Css Class Name Which Should Be Used To Style 
        /// Edit/Update and Delete Link Buttons
        /// </summary>
        public string LinkButtonCssClass
        {
            get { return m_sLinkButtonCssClass; }
            set { m_sLinkButtonCssClass = value; }
        }

        #region IPostBackEventHandler Members
        /// <summary>
        /// The explicit interface member only forwards the argument, so subclasses customise
        /// postback handling by overriding the protected virtual method.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            RaisePostBackEvent(eventArgument);
        }

        /// <summary>
        /// Raises the PostBackEvent.
        /// </summary>
        /// <param name="eventArgument"></param>
        protected virtual void RaisePostBackEvent(string eventArgument)
        {
            // Walks up to the nearest ancestor whose runtime type is exactly GridCellTemplated; a
            // subclass of that type would not stop the loop.
            Control ctrl = this;
            while ((ctrl != null) && (ctrl.GetType() != typeof(GridCellTemplated)))
                ctrl = ctrl.Parent;

            // Without an enclosing cell the postback is ignored and Click is not raised.
            if (ctrl != null)
            {
                GridGroupingControl grid = ((GridCellTemplated)ctrl).grid;

                // eventArgument is the command string that CreateLinkButton embedded through
                // GetPostBackEventReference; any other value matches no case and does nothing.
                switch (eventArgument)
                {
                    case c_sEditRecordClientFunction:
                        {
                            // Click fires before BeginEdit, so handlers run before the table
                            // changes. The cell's parent is cast to GridRow and its DataItem to
                            // Record, and either cast throws if the types differ.
                            OnClick(new GridRowEditUpdateEventArgs(CommandLinkType.Edit.ToString(),(GridRow) ctrl.Parent, (Record) ((IDataItemContainer)ctrl).DataItem));
                            // Edit state is begun on the grid's current table, not on the Record
                            // passed to the handlers.
                            grid.CurrentTable.BeginEdit();
                            break;
                        }
                    case c_sCancelEditClientFunction:
                        {
                            // Reached from the Cancel link; handlers get "Cancel" and then the
                            // table's pending edit is cancelled.
                            OnClick(new GridRowEditUpdateEventArgs(CommandLinkType.Cancel.ToString(), (GridRow)ctrl.Parent, (Record)((IDataItemContainer)ctrl).DataItem));
                            grid.CurrentTable.CancelEdit();

                            break;
                        }
                    case c_sDeleteRecordClientFunction:
                        {
                            // Handlers are notified even when the checks below end up deleting
                            // nothing.
                            OnClick(new GridRowEditUpdateEventArgs(CommandLinkType.Delete.ToString(), (GridRow)ctrl.Parent, (Record)((IDataItemContainer)ctrl).DataItem));

                            // A delete happens only when the table has a current record; otherwise
                            // the click raises Click and stops.
                            if (grid.CurrentTable.CurrentRecord != null)
                            {
                                // With a record manager, deletion goes through
                                // DeleteCurrentRecord. Without one, the current Record deletes
                                // itself.
                                if (grid.CurrentTable.CurrentRecordManager != null)
                                {
                                    // With no DataSourceID set, extra work follows the delete. The
                                    // grid may rebuild its controls, the table's dirty flag is
                                    // cleared, and a list change is simulated unless the engine's
                                    // source is a DataTable.
                                    if (string.IsNullOrEmpty(grid.DataSourceID))
                                    {
                                        grid.CurrentTable.CurrentRecordManager.DeleteCurrentRecord();

                                        #region ReCreateChildControls
                                        // Rebuilds the control hierarchy only when the grid's
                                        // ReCreateChildControls flag is set. The ItemDeleted
                                        // notification that follows uses the deleted row's source
                                        // index with -1 as the old index.
                                        if (grid.ReCreateChildControls)
                                            grid.RecreateControlHierarchy();
                                        #endregion

                                        // Clear Flag to have no DataSource notification.
                                        grid.Table.TableDirty = false;

                                        // Simulate a change in the data displayed in the GridControl
                                        if (!(grid.CurrentTable.Engine.DataSource is DataTable))
                                            grid.CurrentTable.SimulateListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, -1, ((Record)((IDataItemContainer)ctrl).DataItem).GetSourceIndex()));
                                    }
                                    else
                                        grid.CurrentTable.CurrentRecordManager.DeleteCurrentRecord();
                                }
                                else
                                    grid.CurrentTable.CurrentRecord.Delete();
                            }
                            break;
                        }
                    // Both the Update and Insert links post this argument, so handlers receive
                    // "Update" for either one.
                    case c_sUpdateRecordClientFunction:
                        {
                            OnClick(new GridRowEditUpdateEventArgs(CommandLinkType.Update.ToString(), (GridRow)ctrl.Parent, (Record)((IDataItemContainer)ctrl).DataItem));
                            // EndEdit runs after the handlers, so they see the edited values
                            // before the edit is committed.
                            grid.CurrentTable.EndEdit();
                            break;
                        }
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the PreRender event.
        /// </summary>
        /// <param name="e"><see cref="EventArgs"/> that contains event data.</param>
        protected override void OnPreRender(EventArgs e)
        {
            // Calling EnsureChildControls here makes sure the links exist before rendering, even
            // when nothing earlier in the page lifecycle requested them.
            base.OnPreRender(e);

            EnsureChildControls();
        }

        /// <summary>
        /// Called by the ASP.NET page framework to notify server controls that use composition-based 
        /// implementation to create any child controls they contain in preparation for posting back 
        /// or rendering.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // Finds the enclosing templated cell the same way RaisePostBackEvent does; the cell
            // decides which links are built.
            Control ctrl = this;
            while ((ctrl != null) && (ctrl.GetType() != typeof(GridCellTemplated)))
                ctrl = ctrl.Parent;

            // Design-time case: there is no cell ancestor, and the control is sited in a
            // NestedContainer owned by a GridGroupingControl. The control then counts as placed
            // correctly if a column's item template text names this control type and has built no
            // objects yet.
            if ((ctrl == null) && (Site != null) && (Site.Container is NestedContainer) && (((NestedContainer)Site.Container).Owner is GridGroupingControl))
            {
                GridGroupingControl grid = ((NestedContainer)Site.Container).Owner as GridGroupingControl;
                foreach (GridColumnDescriptor gcd in grid.TableDescriptor.Columns)
                {
                    if (gcd.ItemTemplate != null && gcd.ItemTemplate is FileLevelPageControlBuilder)
                    {
                        FileLevelPageControlBuilder itemTemplate = gcd.ItemTemplate as FileLevelPageControlBuilder;
                        // IndexOf must be greater than zero, so template text that begins with the
                        // type name at position 0 does not count as a match.
                        if (itemTemplate.Text.IndexOf("GridRowEditUpdateLink") > 0 && itemTemplate.BuiltObjects.Count == 0)
                        {
                            ctrl = this;
                            break;
                        }
                    }
                }
            }

                // No cell and no matching design-time template: a label carrying the message is
                // added and an exception is thrown, which stops link creation.
                if (ctrl == null)
                {
                    string sErrorMessage = "An unhandled exception has occurred. To successfully complete the operation please create new unbound column in GridGroupingControl and place GridRowEditUpdateLink control into ItemTemplate of this column.";

                    Label lblError = new Label();
                    lblError.Text = sErrorMessage;
                    lblError.BackColor = Color.FromKnownColor(KnownColor.Control);
                    lblError.Style.Add(HtmlTextWriterStyle.TextAlign, "center");
                    // Gives the control a default size of 284 by 60 pixels only when no width or
                    // height was set, so the label has room inside it.
                    if (Width == Unit.Empty)
                        Width = Unit.Pixel(284);
                    if (Height == Unit.Empty)
                        Height = Unit.Pixel(60);
                    lblError.Width = Unit.Percentage(100);
                    lblError.Height = Unit.Percentage(100);
                    Controls.Add(lblError);

                    throw new Exception(sErrorMessage);
                }


                GridGroupingControl gridGroupingControl = null;
                GridCellTemplated parentCell = null;
                string sClientObjectId = string.Empty;

                // ctrl can be this control itself in the design-time case. parentCell then stays
                // null, sClientObjectId stays empty, and the Edit/Delete branch below is taken.
                if (ctrl is GridCellTemplated)
                {
                    parentCell = ctrl as GridCellTemplated;
                    // Forces the hosting column to be read-only and excludes it from grouping.
                    parentCell.ColumnDescriptor.ReadOnly = true;
                    parentCell.ColumnDescriptor.AllowGroupByColumn = false;

                    gridGroupingControl = parentCell.GridControl;
                    sClientObjectId = parentCell.ClientObjectId;
                }

                // A row without a record gets no links; Render then writes only a non-breaking
                // space for this control.
                if (gridGroupingControl != null && parentCell != null && parentCell.Row.Record == null)
                {
                    m_bShouldNotRender = true;
                    return;
                }

                // The grid is editing and this is the current row: Update or Insert is built, then
                // Cancel, all only when ShowEditLink is true.
                if ((gridGroupingControl != null) && (parentCell != null) && (gridGroupingControl.IsEditing) && (parentCell.CurrentRow))
                {
                    if (ShowEditLink)
                    {
                        if (!parentCell.IsAddNewRecordRow)
                            CreateLinkByType(CommandLinkType.Update, sClientObjectId);
                        else
                            CreateLinkByType(CommandLinkType.Insert, sClientObjectId);
                        // AddSeparator adds a separator only after a control exists. With
                        // ShowEditLink true this gives Update, space, Cancel, space.
                        AddSeparator();
                        CreateLinkByType(CommandLinkType.Cancel, sClientObjectId);
                        AddSeparator();
                    }
                }
                else if ((parentCell == null) || (!parentCell.IsAddNewRecordRow))
                {
                    {
                        // Trace: with both flags true the children are Edit, space, Delete, space.
                        // With ShowEditLink false, the first AddSeparator finds no controls,
                        // giving Delete, space.
                        if (ShowEditLink) CreateLinkByType(CommandLinkType.Edit, sClientObjectId);
                        AddSeparator();
                        if (ShowDeleteLink)
                        {
                            CreateLinkByType(CommandLinkType.Delete, sClientObjectId);
                            AddSeparator();
                        }
                    }
                }
                else if ((parentCell != null) && (parentCell.IsAddNewRecordRow))
                {
                    // A new-record row outside edit mode shows only the New link.
                    CreateLinkByType(CommandLinkType.NewRecord, sClientObjectId);
                    AddSeparator();
                }
            }

        /// <summary>
        /// These four strings are both the postback arguments written into the hrefs and the case
        /// labels in RaisePostBackEvent, so the two places must stay in step. Insert shares the
        /// update string, and New shares the edit string.
        /// </summary>
        private const string c_sEditRecordClientFunction = "START_EDIT";
        private const string c_sDeleteRecordClientFunction = "DELETE_RECORD";
        private const string c_sUpdateRecordClientFunction = "UPDATE_RECORD";
        private const string c_sCancelEditClientFunction = "CANCEL_EDIT";

        /// <summary>
        /// The HTML non-breaking-space entity, written raw both between links and as the whole
        /// output when rendering is suppressed.
        /// </summary>
        private const string c_sLinkButtonsSeparator = "&nbsp;";

        /// <summary>
        /// Set in CreateChildControls for rows without a record, and read by Render.
        /// </summary>
        private bool m_bShouldNotRender = false;

        /// <summary>
        /// Customize the Render behavior of LinkButton control.
        /// </summary>
        /// <param name="writer"></param>
        protected override void Render(HtmlTextWriter writer)
        {
            // When suppressed, the base rendering is skipped, so neither the control's own tag nor
            // its children are written.
            if (m_bShouldNotRender)
            {
                writer.Write(c_sLinkButtonsSeparator);
                return;
            }

            base.Render(writer);
        }

        private void AddSeparator()
        {
            // Prevents a leading separator when no link has been added yet.
            if (Controls.Count >= 1)
                Controls.Add(new LiteralControl(c_sLinkButtonsSeparator));
        }

        /// <summary>
        /// Determiness what link button should be renderen internal.
        /// </summary>
        /// <param name="ltType"></param>
        /// <param name="sClientObjectId"></param>
        private void CreateLinkByType(CommandLinkType ltType, string sClientObjectId)
        {
            string sLinkText = string.Empty;
            string sLinkCommand = string.Empty;
            string sLinkImageUrl = string.Empty;

            // Maps each link type to its text, postback argument and image URL. Six types share
            // the four command strings.
            switch (ltType)
            {
                case CommandLinkType.Edit:
                    {
                        sLinkText = EditLinkText;
                        sLinkCommand = c_sEditRecordClientFunction;
                        sLinkImageUrl = EditImageUrl;
                        break;
                    }
                case CommandLinkType.Delete:
                    {
                        sLinkText = DeleteLinkText;
                        sLinkCommand = c_sDeleteRecordClientFunction;
                        sLinkImageUrl = DeleteImageUrl;
                        break;
                    }
                case CommandLinkType.Cancel:
                    {
                        sLinkText = CancelLinkText;
                        sLinkCommand = c_sCancelEditClientFunction;
                        sLinkImageUrl = CancelImageUrl;
                        break;
                    }
                case CommandLinkType.Insert:
                    {
                        sLinkText = InsertLinkText;
                        sLinkCommand = c_sUpdateRecordClientFunction;
                        sLinkImageUrl = InsertImageUrl;
                        break;
                    }
                case CommandLinkType.Update:
                    {
                        sLinkText = UpdateLinkText;
                        sLinkCommand = c_sUpdateRecordClientFunction;
                        sLinkImageUrl = UpdateImageUrl;
                        break;
                    }
                case CommandLinkType.NewRecord:
                    {
                        sLinkText = NewRecordLinkText;
                        sLinkCommand = c_sEditRecordClientFunction;
                        sLinkImageUrl = NewRecordImageUrl;
                        break;
                    }
            }

            // sClientObjectId is passed on, but the delete script built in CreateLinkButton uses
            // this control's ClientID.
            CreateLinkButton(sClientObjectId, sLinkText, sLinkCommand, sLinkImageUrl);
        }

        /// <summary>
        /// Creates LinkButton Control
        /// </summary>
        /// <param name="sClientObjectId">ClientId of Cell</param>
        /// <param name="sLinkText">Edit, Update, Delete etc..</param>
        /// <param name="sLinkCommand"></param>
        /// <param name="sLinkImageUrl">Image Url</param>
        private void CreateLinkButton(string sClientObjectId, string sLinkText, string sLinkCommand, string sLinkImageUrl)
        {
            HtmlAnchor ha = new HtmlAnchor();
            // Compared with string.Empty exactly, so only an empty URL selects the text form.
            if (sLinkImageUrl == string.Empty)
            {
                ha.InnerText = sLinkText;
            }
            else
            {
                HtmlImage img = new HtmlImage();
                img.Src = sLinkImageUrl;
                ha.Controls.Add(img);
                // Removes the border some browsers draw around images inside anchors.
                img.Style.Add(HtmlTextWriterStyle.BorderStyle, "none");
            }

            if (LinkButtonCssClass != string.Empty)
                Syncfusion.Web.UI.HTML.HtmlGenericControlEx.SetClassName(ha, LinkButtonCssClass);

            // For Delete, the postback is wrapped in an immediately invoked function. The function
            // passes this control's element to the client helpers GetGTCell and GetEGridObj. It
            // posts back only if the grid object's confirmDelete is falsy or the user accepts the
            // localized confirm message.
            if (sLinkCommand == c_sDeleteRecordClientFunction)
            {
                ha.HRef = string.Format("javascript:{0};", "(function(){" +
                    "gridObj=GetEGridObj(GetGTCell(document.getElementById('" + ClientID + "')).parentNode);" +
                    "if(!gridObj.confirmDelete || confirm(gridObj.localizedstrings.confirmdeletemessage) )" + 
                    Page.ClientScript.GetPostBackEventReference(this, sLinkCommand) + ";})()");
            }
            else
            {
                // Other commands post back directly with their command string as the event
                // argument.
                ha.HRef = string.Format("javascript:{0};",Page.ClientScript.GetPostBackEventReference(this, sLinkCommand));
            };

            // Anchors are appended in call order, and that order is why CreateChildControls
            // interleaves AddSeparator calls.
            Controls.Add(ha);
        } // End of CreateLinkButton

        /// <summary>
        /// A single static key object shared by all instances, used to store and look up Click
        /// handlers in each control's Events list.
        /// </summary>
        private static readonly object EventClick = new object();

        private void OnClick(GridRowEditUpdateEventArgs args)
        {
            // The lookup returns null when no handler was added, and the null check skips the call
            // in that case.
            EventHandler<GridRowEditUpdateEventArgs> handler = (EventHandler<GridRowEditUpdateEventArgs>)Events[EventClick];
            if (handler != null)
                handler(this, args);
        }
    }

    /// <summary>
    /// Provides data for Edit/Update or Delete link click event of <see cref="GridRowEditUpdateLink"/>.
    /// </summary>
    public class GridRowEditUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor and exposed read-only.
        /// </summary>
        private string _commandLinkType;
        private GridRow _currentRow;
        private Record _currentRecord;

        /// <summary>
        /// Initializes a new instance of GridRowEditUpdateEventArgs type.
        /// </summary>
        /// <param name="commandLinkType">Specifies command link type. Should be converted to 
        /// CommandLinkType before usage.</param>
        /// <param name="currentRow">Specifies current row where hyperlink control is contained</param>
        /// <param name="currentRecord">Specifies record set which is associated to current row</param>
        public GridRowEditUpdateEventArgs(string commandLinkType, GridRow currentRow, Record currentRecord)
            : base()
        {
            // The arguments are stored as given, without checks, so a null row or record reaches
            // handlers as null.
            _commandLinkType = commandLinkType;
            _currentRecord = currentRecord;
            _currentRow = currentRow;
        }

        /// <summary>
        /// Specifies the type of command link being constructed.
        /// </summary>
        public string CommandLinkType
        {
            // Holds the CommandLinkType name produced by ToString in RaisePostBackEvent: "Edit",
            // "Cancel", "Delete" or "Update". Clicking Insert yields "Update", and clicking New
            // yields "Edit".
            get { return _commandLinkType; }
        }

        /// <summary>
        /// Specifies the instance of row where control contained.
        /// </summary>
        public GridRow CurrentGridRow
        {
            // The templated cell's parent, cast to GridRow when the event was raised.
            get { return _currentRow; }
        }

        /// <summary>
        /// Specifies the record set bound to current row.
        /// </summary>
        public Record CurrentRecord
        {
            // The cell's DataItem cast to Record; for Delete it is the clicked row's record, while
            // the deletion itself acts on the table's current record.
            get { return _currentRecord; }
        }
    }
}

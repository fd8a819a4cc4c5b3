/*
 * Builds the File Events setup section in code as a control tree: a heading, a conditionally
 * refreshed update panel holding a grouping grid, two SQL data sources, and an exception display
 * control. The grid finds its rows through the FileEventDS data source ID, and its job drop-down
 * finds its rows through JobsDS. Both IDs are resolved by name, so the data sources can be added
 * after the grid that uses them. Rows are added and edited through an inline template form. Its
 * text boxes, drop-down and four event check boxes fill themselves in DataBinding handlers that
 * read the current record through inherited helpers. FrameworkInitialize must run the base setup
 * before BuildControlTree adds any children.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Grouping = Syncfusion.Web.UI.WebControls.Grid.Grouping;

namespace ASP
{
  /// <summary>
  /// Summary description for FileEvents.
  /// </summary>
  public class setup_fileevents_ascx : Pelrobex.IManWebUI.Setup.FileEvents
  {
    /// <summary>
    /// Holds the label made by BuildExceptionPanelContent. It stays null until the edit form
    /// template is instantiated, and it is reassigned each time that template runs.
    /// </summary>
    protected global::System.Web.UI.WebControls.Label ExceptionLabel;

    public setup_fileevents_ascx()
    {
      // Sets the virtual path the control reports as its own, so relative URLs and theme lookups
      // resolve against the Setup folder.
      AppRelativeVirtualPath = "~/Setup/FileEvents.ascx";
    }

    protected override void FrameworkInitialize()
    {
      base.FrameworkInitialize();
      // Runs after the base initialization, so every child is added to a control that is already
      // set up.
      BuildControlTree();
    }

    /// <summary>
    /// Shared factory for child controls. Each new control gets the page theme's skin for its type
    /// applied before any property is set here. Settings made afterwards therefore override the
    /// skin.
    /// </summary>
    private T CreateControl<T>() where T : Control, new()
    {
      T control = new T();
      control.ApplyStyleSheetSkin(Page);
      return control;
    }

    /// <summary>
    /// Adds children strictly in markup order: the heading literal, then the grid panel, then the
    /// two data sources, then the exception handler. Literal controls carry the surrounding HTML,
    /// so reordering these calls changes the rendered page.
    /// </summary>
    private void BuildControlTree()
    {
      IParserAccessor parser = this;
      parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>\r\n        File Events\r\n    </h3>\r\n    "));
      parser.AddParsedSubObject(BuildGridPanel());
      parser.AddParsedSubObject(new LiteralControl("\r\n    "));
      parser.AddParsedSubObject(BuildFileEventDS());
      parser.AddParsedSubObject(new LiteralControl("\r\n    "));
      parser.AddParsedSubObject(BuildJobsDS());
      parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div>\r\n    "));
      parser.AddParsedSubObject(BuildExceptionDisplayHandler());
      parser.AddParsedSubObject(new LiteralControl("\r\n</div>"));
    }

    private UpdatePanel BuildGridPanel()
    {
      UpdatePanel panel = new UpdatePanel();
      // Publishes the panel through an inherited field so base-class code can reach it.
      GridPanel = panel;
      panel.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(BuildGridPanelContent));
      panel.ID = "GridPanel";
      // Conditional mode means this panel is re-rendered on an asynchronous postback only when its
      // own content causes the postback or it is updated explicitly. Other partial postbacks leave
      // the grid as it is.
      panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
      return panel;
    }

    /// <summary>
    /// Template callback for the grid panel. It runs when the panel instantiates its content, not
    /// when the panel itself is built.
    /// </summary>
    private void BuildGridPanelContent(Control container)
    {
      IParserAccessor parser = container;
      parser.AddParsedSubObject(new LiteralControl("\r\n            "));
      parser.AddParsedSubObject(BuildFileEventGrid());
      parser.AddParsedSubObject(new LiteralControl("\r\n        "));
    }

    private Grouping.GridGroupingControl BuildFileEventGrid()
    {
      Grouping.GridGroupingControl grid = CreateControl<Grouping.GridGroupingControl>();
      // Stored in an inherited field before configuration, so base-class code works on this same
      // grid instance.
      FileEventGrid = grid;
      // With callbacks off, grid actions go through ordinary postbacks, which the conditional
      // update panel turns into partial updates.
      grid.EnableCallbacks = false;
      grid.ID = "FileEventGrid";
      // Bound by ID rather than by object. FileEventDS is added later in BuildControlTree, and the
      // name is resolved when the grid binds.
      grid.DataSourceID = "FileEventDS";
      grid.Width = new Unit(450d, UnitType.Pixel);
      // No caching: the grid asks the data source for its rows again instead of keeping a cached
      // copy.
      grid.DataSourceCachingMode = Grouping.Common.DataSourceCachingMode.None;
      grid.AutoFormat = "VS 2008";
      grid.ShowGroupDropArea = false;
      // Double-clicking a row posts the page back.
      grid.PostBackOnRowDblClick = true;
      // Columns and the edit form must be described before the grid binds. Otherwise the grid
      // would use whatever columns the data source returns.
      BuildTableDescriptor(grid.TableDescriptor);
      grid.ButtonBars.Add(BuildNavigatorBar());
      return grid;
    }

    private void BuildTableDescriptor(Grouping.GridTableDescriptor descriptor)
    {
      // This template is instantiated for both adding and editing. Its controls read their values
      // in their own DataBinding handlers.
      descriptor.FormModeTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(BuildFormTemplate));
      descriptor.AllowNew = true;
      // AllowNew together with an inline template form shows the same form for new rows that is
      // used to edit existing rows.
      descriptor.FormEditMode = Grouping.TableEditMode.InlineTemplateForm;
      descriptor.TopLevelGroupOptions.CaptionText = "";
      descriptor.TopLevelGroupOptions.ShowCaption = false;

      // Each column's name and mapping name equal the SELECT column, so renaming a column in the
      // SQL also requires changing it here. JOBID shows the raw ID, not the job description.
      AddColumn(descriptor.Columns, "WATCHID", "ID");
      AddColumn(descriptor.Columns, "WATCHDESC", "Description");
      AddColumn(descriptor.Columns, "JOBID", "Job");
      AddColumn(descriptor.Columns, "PATH", "Path");
      AddColumn(descriptor.Columns, "FILTER", "Filter");
      AddColumn(descriptor.Columns, "WATCHTYPE", "Watch Events");

      // Sets the same inline template form mode a second time through the edit form settings, so
      // both settings agree.
      Grouping.EditFormSettings editFormSettings = new Grouping.EditFormSettings();
      editFormSettings.FormEditMode = Grouping.TableEditMode.InlineTemplateForm;
      descriptor.EditFormSettings = editFormSettings;
    }

    /// <summary>
    /// Builds one column whose Name and MappingName are the same field name, with headerText as the
    /// only visible label.
    /// </summary>
    private static void AddColumn(Grouping.GridColumnDescriptorCollection columns, string name, string headerText)
    {
      Grouping.GridColumnDescriptor column = new Grouping.GridColumnDescriptor();
      column.Name = name;
      column.MappingName = name;
      column.HeaderText = headerText;
      columns.Add(column);
    }

    /// <summary>
    /// The navigator bar's buttons appear in the order they are added: First and Last for moving,
    /// then AddNew, Edit, Delete, Update and Cancel for changing data.
    /// </summary>
    private Grouping.NavigatorBar BuildNavigatorBar()
    {
      Grouping.NavigatorBar navigator = new Grouping.NavigatorBar();
      navigator.ButtonBackColor = SystemColors.Control;
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.First);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.Last);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.AddNew);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.Edit);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.Delete);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.Update);
      AddBarItem(navigator.BarItems, Grouping.ButtonBarItemType.Cancel);
      return navigator;
    }

    /// <summary>
    /// Adds one button of the given type. The bar item type decides what the button does.
    /// </summary>
    private static void AddBarItem(Grouping.BarItemCollection items, Grouping.ButtonBarItemType itemType)
    {
      Grouping.ButtonBarItem item = new Grouping.ButtonBarItem();
      item.ButtonBarItemType = itemType;
      items.Add(item);
    }

    /// <summary>
    /// Builds the edit form as an HTML table, with literal controls supplying the markup between
    /// the input controls. Each control ID must stay unique within the form, because the validators
    /// find their targets by these IDs.
    /// </summary>
    private void BuildFormTemplate(Control container)
    {
      IParserAccessor parser = container;
      parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
      parser.AddParsedSubObject(new LiteralControl("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\">\r\n                                    </th>\r\n                                    <th scope=\"row\" class=\"values\">\r\n                                    </th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));

      // The ID box has no required validator, so an empty ID reaches the insert as an empty
      // string.
      TextBox watchIdTextBox = CreateControl<TextBox>();
      watchIdTextBox.ID = "WatchIDTB";
      // The MaxLength values 12, 60 and 255 only limit typing in the browser. Posted values are
      // not checked here.
      watchIdTextBox.MaxLength = 12;
      watchIdTextBox.CssClass = "textfield small";
      // Every input gets its value from a DataBinding handler. Nothing is filled in when the form
      // is built.
      watchIdTextBox.DataBinding += new EventHandler(WatchIDTB_DataBinding);
      parser.AddParsedSubObject(watchIdTextBox);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));

      TextBox descriptionTextBox = CreateControl<TextBox>();
      descriptionTextBox.ID = "DescriptionTB";
      descriptionTextBox.MaxLength = 60;
      descriptionTextBox.CssClass = "textfield medium";
      descriptionTextBox.DataBinding += new EventHandler(DescriptionTB_DataBinding);
      parser.AddParsedSubObject(descriptionTextBox);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Job Id:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));

      // Lists jobs from JobsDS, showing JOBDESC and posting JOBID. The selected item is set by
      // JobDD_DataBinding, not by binding to the record.
      DropDownList jobDropDown = CreateControl<DropDownList>();
      jobDropDown.ID = "JobDD";
      jobDropDown.DataSourceID = "JobsDS";
      jobDropDown.DataTextField = "JOBDESC";
      jobDropDown.DataValueField = "JOBID";
      jobDropDown.DataBinding += new EventHandler(JobDD_DataBinding);
      parser.AddParsedSubObject(jobDropDown);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
      // The job, path and filter fields are required, while ID and description are not. A null css
      // class leaves the validator's default styling in place.
      parser.AddParsedSubObject(CreateRequiredValidator("JobFldValidator", "JobDD", "Job ID is required.", null));

      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Path:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));

      TextBox pathTextBox = CreateControl<TextBox>();
      pathTextBox.ID = "PathTB";
      pathTextBox.MaxLength = 255;
      pathTextBox.CssClass = "textfield medium";
      pathTextBox.DataBinding += new EventHandler(PathTB_DataBinding);
      parser.AddParsedSubObject(pathTextBox);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
      parser.AddParsedSubObject(CreateRequiredValidator("PathFldValidator", "PathTB", "Path is required.", null));

      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Filter:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));

      TextBox filterTextBox = CreateControl<TextBox>();
      filterTextBox.ID = "FilterTB";
      filterTextBox.CssClass = "textfield small";
      filterTextBox.MaxLength = 255;
      filterTextBox.DataBinding += new EventHandler(FilterTB_DataBinding);
      parser.AddParsedSubObject(filterTextBox);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
      // Only the filter validator gets a css class, the same one as the filter text box.
      parser.AddParsedSubObject(CreateRequiredValidator("FilterFldValidator", "FilterTB", "Filter is required.", "textfield small"));

      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Watch Events:\r\n                                    </td>\r\n                                    <td>\r\n                                        Created:\r\n                                        "));
      // Each check box shows one change type: Created, Modified, Deleted or Renamed. Its handler
      // reads the state for that type from the current record.
      parser.AddParsedSubObject(CreateEventCheckBox("CreateEventChkBox", CreateEventChkBox_DataBinding));
      parser.AddParsedSubObject(new LiteralControl("\r\n                                        Modified:\r\n                                        "));
      parser.AddParsedSubObject(CreateEventCheckBox("ModifiedEventChkBox", ModifiedEventChkBox_DataBinding));
      parser.AddParsedSubObject(new LiteralControl("\r\n                                        Deleted:\r\n                                        "));
      parser.AddParsedSubObject(CreateEventCheckBox("DeletedEventChkBox", DeletedEventChkBox_DataBinding));
      parser.AddParsedSubObject(new LiteralControl("\r\n                                        Renamed:\r\n                                        "));
      parser.AddParsedSubObject(CreateEventCheckBox("RenamedEventChkBox", RenamedEventChkBox_DataBinding));
      parser.AddParsedSubObject(new LiteralControl("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));

      // Nested inside the form template, so the exception label exists only while the add or edit
      // form is shown.
      UpdatePanel exceptionPanel = new UpdatePanel();
      exceptionPanel.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(BuildExceptionPanelContent));
      exceptionPanel.ID = "ExceptionPanel";
      // Always mode re-renders this panel on every asynchronous postback, so a message set on the
      // label shows up even when the grid panel is not updated.
      exceptionPanel.UpdateMode = UpdatePanelUpdateMode.Always;
      parser.AddParsedSubObject(exceptionPanel);

      parser.AddParsedSubObject(new LiteralControl("\r\n                        </div>\r\n                    "));
    }

    /// <summary>
    /// Shared builder for the required validators. The message is both the error text and the
    /// tooltip, and the validator itself displays an asterisk.
    /// </summary>
    private RequiredFieldValidator CreateRequiredValidator(string id, string controlToValidate, string message, string cssClass)
    {
      RequiredFieldValidator validator = CreateControl<RequiredFieldValidator>();
      validator.ID = id;
      validator.ControlToValidate = controlToValidate;
      if (cssClass != null)
        validator.CssClass = cssClass;
      validator.ErrorMessage = message;
      validator.ToolTip = message;
      // Dynamic display takes up layout space only while the asterisk is visible.
      validator.Display = ValidatorDisplay.Dynamic;
      // All three validators share one validation group. They fire only for postbacks from
      // controls in the RequiredFields group.
      validator.ValidationGroup = "RequiredFields";
      ((IParserAccessor)validator).AddParsedSubObject(new LiteralControl("*"));
      return validator;
    }

    /// <summary>
    /// Takes the DataBinding handler as a parameter, so the four event check boxes differ only in
    /// ID and handler.
    /// </summary>
    private CheckBox CreateEventCheckBox(string id, EventHandler dataBinding)
    {
      CheckBox checkBox = CreateControl<CheckBox>();
      checkBox.ID = id;
      checkBox.DataBinding += dataBinding;
      return checkBox;
    }

    /// <summary>
    /// Template callback that creates the label and publishes it through ExceptionLabel each time
    /// the panel content is built.
    /// </summary>
    private void BuildExceptionPanelContent(Control container)
    {
      IParserAccessor parser = container;
      parser.AddParsedSubObject(new LiteralControl("\r\n                                    "));

      Label label = CreateControl<Label>();
      ExceptionLabel = label;
      label.ID = "ExceptionLabel";
      label.Text = "";
      parser.AddParsedSubObject(label);

      parser.AddParsedSubObject(new LiteralControl("\r\n                                "));
    }

    /// <summary>
    /// Every form handler casts its BindingContainer to the grid's form edit cell. These handlers
    /// only work inside the grid's form template.
    /// </summary>
    public void WatchIDTB_DataBinding(object sender, EventArgs e)
    {
      TextBox textBox = (TextBox)sender;
      Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
      // Disabled when the cell's current record is a GridRecord and enabled for any other record.
      // WATCHID is the key in the UPDATE and DELETE WHERE clauses, so it is not editable there.
      textBox.Enabled = !(cell.CurrentRecord is Grouping.GridRecord);
      // Convert.ToString turns null or DBNull into an empty string, so a missing WATCHID shows an
      // empty box rather than throwing.
      textBox.Text = Convert.ToString(GetFieldValue("WATCHID", cell), CultureInfo.CurrentCulture);
    }

    public void DescriptionTB_DataBinding(object sender, EventArgs e)
    {
      TextBox textBox = (TextBox)sender;
      Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
      textBox.Text = Convert.ToString(GetFieldValue("WATCHDESC", cell), CultureInfo.CurrentCulture);
    }

    public void JobDD_DataBinding(object sender, EventArgs e)
    {
      DropDownList dropDown = (DropDownList)sender;
      // The index comes entirely from the inherited GetJobIndex helper. The record is not read
      // here.
      dropDown.SelectedIndex = GetJobIndex();
    }

    public void PathTB_DataBinding(object sender, EventArgs e)
    {
      TextBox textBox = (TextBox)sender;
      Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
      textBox.Text = Convert.ToString(GetFieldValue("PATH", cell), CultureInfo.CurrentCulture);
    }

    public void FilterTB_DataBinding(object sender, EventArgs e)
    {
      TextBox textBox = (TextBox)sender;
      Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)textBox.BindingContainer;
      textBox.Text = Convert.ToString(GetFieldValue("FILTER", cell), CultureInfo.CurrentCulture);
    }

    /// <summary>
    /// The four check box handlers each pass one fixed WatcherChangeTypes flag: Created, Changed,
    /// Deleted or Renamed. In System.IO these are 1, 4, 2 and 8.
    /// </summary>
    public void CreateEventChkBox_DataBinding(object sender, EventArgs e)
    {
      BindWatchType((CheckBox)sender, WatcherChangeTypes.Created);
    }

    public void ModifiedEventChkBox_DataBinding(object sender, EventArgs e)
    {
      BindWatchType((CheckBox)sender, WatcherChangeTypes.Changed);
    }

    public void DeletedEventChkBox_DataBinding(object sender, EventArgs e)
    {
      BindWatchType((CheckBox)sender, WatcherChangeTypes.Deleted);
    }

    public void RenamedEventChkBox_DataBinding(object sender, EventArgs e)
    {
      BindWatchType((CheckBox)sender, WatcherChangeTypes.Renamed);
    }

    /// <summary>
    /// Looks up the form cell the check box sits in and sets Checked from the inherited
    /// GetWatchType for the given flag and cell.
    /// </summary>
    private void BindWatchType(CheckBox checkBox, WatcherChangeTypes changeType)
    {
      Grouping.GridFormEditCell cell = (Grouping.GridFormEditCell)checkBox.BindingContainer;
      checkBox.Checked = GetWatchType(changeType, cell);
    }

    /// <summary>
    /// The single source for grid rows. The grid supplies the parameter values by name for its
    /// insert, update and delete actions.
    /// </summary>
    private SqlDataSource BuildFileEventDS()
    {
      SqlDataSource dataSource = new SqlDataSource();
      FileEventDS = dataSource;
      dataSource.ID = "FileEventDS";
      // Every write command is keyed on WATCHID alone, so two rows sharing a WATCHID would both be
      // updated or deleted together.
      dataSource.DeleteCommand = "DELETE FROM [FILEEVENTS] WHERE [WATCHID] = @WATCHID";
      dataSource.InsertCommand = "INSERT INTO [FILEEVENTS] ([WATCHID], [WATCHDESC], [PATH], [FILTER], [JOBID], [WATCHTYPE]) VALUES (@WATCHID, @WATCHDESC, @PATH, @FILTER, @JOBID, @WATCHTYPE)";
      dataSource.SelectCommand = "SELECT [WATCHID], [WATCHDESC], [PATH], [FILTER], [JOBID], [WATCHTYPE] FROM [FILEEVENTS]";
      dataSource.UpdateCommand = "UPDATE [FILEEVENTS] SET [WATCHDESC] = @WATCHDESC, [PATH] = @PATH, [FILTER] = @FILTER, [JOBID] = @JOBID, [WATCHTYPE] = @WATCHTYPE WHERE [WATCHID] = @WATCHID";

      // WATCHID is the only delete key. An empty string is kept as-is, so "= @WATCHID" matches
      // a row that was stored with a blank ID.
      dataSource.DeleteParameters.Add(CreateParameter("WATCHID", TypeCode.String, false));

      // String parameters keep empty strings instead of turning them into NULL. The parameters are
      // listed in the order their placeholders appear in UpdateCommand, with WATCHID last.
      dataSource.UpdateParameters.Add(CreateParameter("WATCHDESC", TypeCode.String, false));
      dataSource.UpdateParameters.Add(CreateParameter("PATH", TypeCode.String, false));
      dataSource.UpdateParameters.Add(CreateParameter("FILTER", TypeCode.String, false));
      dataSource.UpdateParameters.Add(CreateParameter("JOBID", TypeCode.String, false));
      // WATCHTYPE is sent as a 16-bit integer. An empty posted value becomes null instead of
      // failing conversion.
      dataSource.UpdateParameters.Add(CreateParameter("WATCHTYPE", TypeCode.Int16, true));
      dataSource.UpdateParameters.Add(CreateParameter("WATCHID", TypeCode.String, false));

      // The insert parameters follow the column order of InsertCommand, WATCHID through WATCHTYPE.
      dataSource.InsertParameters.Add(CreateParameter("WATCHID", TypeCode.String, false));
      dataSource.InsertParameters.Add(CreateParameter("WATCHDESC", TypeCode.String, false));
      dataSource.InsertParameters.Add(CreateParameter("PATH", TypeCode.String, false));
      dataSource.InsertParameters.Add(CreateParameter("FILTER", TypeCode.String, false));
      dataSource.InsertParameters.Add(CreateParameter("JOBID", TypeCode.String, false));
      dataSource.InsertParameters.Add(CreateParameter("WATCHTYPE", TypeCode.Int16, true));
      return dataSource;
    }

    /// <summary>
    /// Shared factory for parameters: name, type and the empty-string rule, with no default value.
    /// </summary>
    private static Parameter CreateParameter(string name, TypeCode type, bool convertEmptyStringToNull)
    {
      Parameter parameter = new Parameter();
      parameter.Name = name;
      parameter.Type = type;
      parameter.ConvertEmptyStringToNull = convertEmptyStringToNull;
      return parameter;
    }

    /// <summary>
    /// Read-only source for the job drop-down. It has no write commands, so jobs cannot be changed
    /// from this control.
    /// </summary>
    private SqlDataSource BuildJobsDS()
    {
      SqlDataSource dataSource = new SqlDataSource();
      JobsDS = dataSource;
      dataSource.ID = "JobsDS";
      dataSource.SelectCommand = "SELECT [JOBID], [JOBDESC] FROM [JOBDETAIL]";
      return dataSource;
    }

    /// <summary>
    /// The handler is created with new, not loaded from markup.
    /// </summary>
    private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler()
    {
      setup_exceptiondisplayhandler_ascx handler = new setup_exceptiondisplayhandler_ascx();
      ExceptionDisplayHandler = handler;
      // Called before the ID is set, with the current page, so the new user control initializes
      // like one loaded from markup.
      handler.InitializeAsUserControl(Page);
      handler.ID = "ExceptionDisplayHandler";
      return handler;
    }
  }
}

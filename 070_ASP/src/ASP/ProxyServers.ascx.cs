/*
 * Builds the Proxy Servers setup screen in code: a heading, a grid in a conditionally updated
 * panel, the SQL data source behind it, and an exception display control. The grid is bound to the
 * PROXYSERVERS table through the data source whose ID matches its DataSourceID. Rows are edited in
 * a form template whose inputs fill themselves in DataBinding handlers from the edit cell's
 * record, using lookup helpers on the base class. Insert, update and delete go through the data
 * source's parameterized SQL.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Shared;

namespace ASP
{
	/// <summary>
	/// Wires the markup-equivalent control tree onto the base class, storing the grid, panel, data
	/// source and exception handler in members it inherits so the base class can use them.
	/// </summary>
	public class setup_proxyservers_ascx : Pelrobex.IManWebUI.Setup.ProxyServers
	{
		/// <summary>
		/// Set each time the exception panel template is built, so it is null until then and then
		/// points at the label most recently created.
		/// </summary>
		protected Label ExceptionLabel;

		/// <summary>
		/// The virtual path is what the runtime uses to resolve app-relative URLs and skins for
		/// this control.
		/// </summary>
		public setup_proxyservers_ascx()
		{
			this.AppRelativeVirtualPath = "~/Setup/ProxyServers.ascx";
		}

		/// <summary>
		/// The cast throws InvalidCastException if the context profile is not a ProfileCommon.
		/// </summary>
		protected ProfileCommon Profile
		{
			get
			{
				return (ProfileCommon)base.Context.Profile;
			}
		}

		/// <summary>
		/// The cast throws InvalidCastException if the running application object is not a
		/// global_asax.
		/// </summary>
		protected global_asax ApplicationInstance
		{
			get
			{
				return (global_asax)this.Context.ApplicationInstance;
			}
		}

		/// <summary>
		/// The tree must exist before Init runs so that child IDs, view state and postback data
		/// line up on every request, so it is built here after the base setup.
		/// </summary>
		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			this.BuildControlTree();
		}

		/// <summary>
		/// Top-level literals and controls are appended in document order, so reordering these
		/// calls changes the rendered HTML and the control indexes.
		/// </summary>
		private void BuildControlTree()
		{
			IParserAccessor parser = this;
			parser.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>\r\n        Proxy Servers\r\n    </h3>\r\n    "));
			parser.AddParsedSubObject(this.BuildGridPanel());
			parser.AddParsedSubObject(new LiteralControl("\r\n    "));
			parser.AddParsedSubObject(this.BuildProxyDataSource());
			parser.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n<div>\r\n    "));
			parser.AddParsedSubObject(this.BuildExceptionDisplayHandler());
			parser.AddParsedSubObject(new LiteralControl("\r\n</div>"));
		}

		/// <summary>
		/// Sets TemplateControl so literals created inside templates belong to this control rather
		/// than to the template container.
		/// </summary>
		private LiteralControl CreateLiteral(string text)
		{
			LiteralControl literal = new LiteralControl(text);
			literal.TemplateControl = this;
			return literal;
		}

		/// <summary>
		/// The panel is stored in the inherited GridPanel member before its template runs, so the
		/// base class can refer to it when calling Update.
		/// </summary>
		private UpdatePanel BuildGridPanel()
		{
			UpdatePanel panel = new UpdatePanel();
			this.GridPanel = panel;
			panel.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(this.BuildGridPanelContent));
			panel.ID = "GridPanel";
			// Conditional mode refreshes this panel only when its own children post back or Update
			// is called, not on every asynchronous postback.
			panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
			return panel;
		}

		/// <summary>
		/// Runs whenever the panel instantiates its template and places the grid between whitespace
		/// literals.
		/// </summary>
		private void BuildGridPanelContent(Control container)
		{
			IParserAccessor parser = container;
			parser.AddParsedSubObject(this.CreateLiteral("\r\n            "));
			parser.AddParsedSubObject(this.BuildProxyServerGrid());
			parser.AddParsedSubObject(this.CreateLiteral("\r\n        "));
		}

		/// <summary>
		/// The skin is applied before the explicit settings below, so those settings win over any
		/// skin values for the same properties.
		/// </summary>
		private GridGroupingControl BuildProxyServerGrid()
		{
			GridGroupingControl grid = new GridGroupingControl();
			this.ProxyServerGrid = grid;
			((Control)grid).TemplateControl = this;
			((Control)grid).ApplyStyleSheetSkin(this.Page);
			// With callbacks off, grid actions use normal or UpdatePanel postbacks, which lets the
			// surrounding GridPanel carry the refresh.
			grid.EnableCallbacks = false;
			((Control)grid).ID = "ProxyServerGrid";
			((BaseDataBoundControl)grid).DataSourceID = "ProxyDS";
			grid.DataSourceCachingMode = (Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode)0;
			grid.AutoFormat = "VS 2008";
			grid.ShowGroupDropArea = false;
			// A double click on a row posts back to the server.
			grid.PostBackOnRowDblClick = true;
			this.BuildTableDescriptor(grid.TableDescriptor);
			((ArrayList)grid.ButtonBars).Add(this.BuildNavigatorBar());
			return grid;
		}

		/// <summary>
		/// Uses BuildEditForm as the form template for editing and new records; AllowNew lets the
		/// grid add rows, which the data source's InsertCommand then stores.
		/// </summary>
		private void BuildTableDescriptor(GridTableDescriptor descriptor)
		{
			descriptor.FormModeTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(this.BuildEditForm));
			((Syncfusion.Grouping.TableDescriptor)descriptor).AllowNew = true;
			// The same edit mode value is set again on EditFormSettings below.
			descriptor.FormEditMode = (TableEditMode)2;
			descriptor.TopLevelGroupOptions.CaptionText = "";
			descriptor.TopLevelGroupOptions.ShowCaption = false;

			// Name and MappingName equal the SELECT column names; PASSWORD, PXYTYPE,
			// PROXYPROTOTYPE and PORT are selected but get no visible column, reaching the edit
			// form only through field lookups.
			descriptor.Columns.Add(CreateColumn("PXYID", "ID"));
			descriptor.Columns.Add(CreateColumn("PXYDESC", "Description"));
			descriptor.Columns.Add(CreateColumn("HOSTNAME", "Server Address"));
			descriptor.Columns.Add(CreateColumn("USERNAME", "Username"));

			EditFormSettings settings = new EditFormSettings();
			settings.FormEditMode = (TableEditMode)2;
			descriptor.EditFormSettings = settings;
		}

		/// <summary>
		/// Uses one string for both Name and MappingName, so the column name is always the database
		/// column name.
		/// </summary>
		private static GridColumnDescriptor CreateColumn(string name, string headerText)
		{
			GridColumnDescriptor column = new GridColumnDescriptor();
			column.Name = name;
			column.MappingName = name;
			column.HeaderText = headerText;
			return column;
		}

		/// <summary>
		/// Adds seven buttons in a fixed order; their types are given only as raw enum values.
		/// </summary>
		private NavigatorBar BuildNavigatorBar()
		{
			NavigatorBar navigatorBar = new NavigatorBar();
			((ButtonBar)navigatorBar).ButtonBackColor = SystemColors.Control;
			ArrayList items = (ArrayList)((Bar)navigatorBar).BarItems;
			items.Add(CreateButton((ButtonBarItemType)1));
			items.Add(CreateButton((ButtonBarItemType)5));
			items.Add(CreateButton((ButtonBarItemType)10));
			items.Add(CreateButton((ButtonBarItemType)11));
			items.Add(CreateButton((ButtonBarItemType)12));
			items.Add(CreateButton((ButtonBarItemType)14));
			items.Add(CreateButton((ButtonBarItemType)15));
			return navigatorBar;
		}

		/// <summary>
		/// Creates a bar item carrying just its type, leaving every other setting at the library
		/// default.
		/// </summary>
		private static ButtonBarItem CreateButton(ButtonBarItemType type)
		{
			ButtonBarItem item = new ButtonBarItem();
			item.ButtonBarItemType = type;
			return item;
		}

		/// <summary>
		/// Lays out the edit form as an HTML table; each input's DataBinding handler fills it from
		/// the record being edited when the grid binds the form.
		/// </summary>
		private void BuildEditForm(Control container)
		{
			IParserAccessor parser = container;
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                        "));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                        <div>\r\n                            <table class=\"setuptable\">\r\n                                <tr>\r\n                                    <th scope=\"col\" class=\"fields\">\r\n                                    </th>\r\n                                    <th scope=\"row\" class=\"values\">\r\n                                    </th>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        ID:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			// MaxLength 12 caps the ID the browser accepts; the required validator below ensures
			// it is not left empty.
			parser.AddParsedSubObject(this.CreateTextBox("ProxyIDTB", "textfield small", 12, new EventHandler(this.ProxyIDTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                        "));
			parser.AddParsedSubObject(this.CreateRequiredValidator("ProxyIDFldValidator", "ProxyIDTB", "An ID is required."));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Proxy Type:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.BuildProxyTypeDropDown());
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Description:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.CreateTextBox("DescriptionTB", "textfield medium", 60, new EventHandler(this.DescriptionTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Proxy Server Address:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.CreateTextBox("ProxyServerTB", "textfield medium", 120, new EventHandler(this.ProxyServerTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                        "));
			// This validator and the ID validator share the RequiredFields group, so both are
			// checked only by controls that trigger that group.
			parser.AddParsedSubObject(this.CreateRequiredValidator("FTPServerFldValidator", "ProxyServerTB", "Server Address is required."));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Port:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			// The port box accepts whole numbers from 0 to 65535, and new records start at 0,
			// which the help text describes as the default port.
			parser.AddParsedSubObject(this.CreateNumericTextBox("PortNumTB", new EventHandler(this.PortNumTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                        <span class=\"formhelp\">Leave as 0 to use the default port for the respective Proxy Server\r\n                                            type.</span>\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        User Name:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.CreateTextBox("UserNameTB", "textfield small", 0, new EventHandler(this.UserNameTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr>\r\n                                    <td>\r\n                                        Password:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.CreateTextBox("PasswordTB", "textfield medium", 0, new EventHandler(this.PasswordTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                                <tr id=\"SocksProtocolRow\">\r\n                                    <td>\r\n                                        SOCKS Version:\r\n                                    </td>\r\n                                    <td>\r\n                                        "));
			parser.AddParsedSubObject(this.CreateNumericTextBox("ProxyProtoTypeNumTB", new EventHandler(this.ProxyProtoTypeNumTB_DataBinding)));
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    </td>\r\n                                </tr>\r\n                            </table>\r\n                            "));
			parser.AddParsedSubObject(this.BuildExceptionPanel());
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                        </div>\r\n                    "));
		}

		/// <summary>
		/// A MaxLength of 0 puts no length limit on the box, as used for the user name and password
		/// fields.
		/// </summary>
		private TextBox CreateTextBox(string id, string cssClass, int maxLength, EventHandler dataBinding)
		{
			TextBox textBox = new TextBox();
			textBox.TemplateControl = this;
			textBox.ApplyStyleSheetSkin(this.Page);
			textBox.ID = id;
			textBox.CssClass = cssClass;
			// The skin is applied before ID and CssClass are set, so these explicit values
			// override the skin.
			textBox.MaxLength = maxLength;
			textBox.DataBinding += dataBinding;
			return textBox;
		}

		/// <summary>
		/// The asterisk added as inner content is what shows next to the field, while ErrorMessage
		/// is the text a validation summary would list and ToolTip shows on hover.
		/// </summary>
		private RequiredFieldValidator CreateRequiredValidator(string id, string controlToValidate, string message)
		{
			RequiredFieldValidator validator = new RequiredFieldValidator();
			validator.TemplateControl = this;
			validator.ApplyStyleSheetSkin(this.Page);
			validator.ID = id;
			validator.ControlToValidate = controlToValidate;
			validator.Display = ValidatorDisplay.Dynamic;
			validator.ErrorMessage = message;
			validator.ToolTip = message;
			// Only postbacks validating the RequiredFields group check this validator; other
			// buttons bypass it.
			validator.ValidationGroup = "RequiredFields";
			((IParserAccessor)validator).AddParsedSubObject(new LiteralControl("*"));
			return validator;
		}

		/// <summary>
		/// Shared by the port and SOCKS version fields, so both get the same integer-only range of
		/// 0 to 65535 and no spin buttons.
		/// </summary>
		private NumericTextBox CreateNumericTextBox(string id, EventHandler dataBinding)
		{
			NumericTextBox numericTextBox = new NumericTextBox();
			((Control)numericTextBox).TemplateControl = this;
			((Control)numericTextBox).ApplyStyleSheetSkin(this.Page);
			((Control)numericTextBox).ID = id;
			((BaseNumericTextBox)numericTextBox).DecimalDigits = 0;
			((BaseNumericTextBox)numericTextBox).MinValue = 0d;
			((BaseNumericTextBox)numericTextBox).MaxValue = 65535d;
			((BaseSpinTextBox)numericTextBox).ShowButtons = false;
			((WebControl)numericTextBox).BorderStyle = BorderStyle.Solid;
			((WebControl)numericTextBox).BorderWidth = new Unit(1d, UnitType.Pixel);
			((WebControl)numericTextBox).CssClass = "textfield";
			((WebControl)numericTextBox).Width = new Unit(100d, UnitType.Pixel);
			((Control)numericTextBox).DataBinding += dataBinding;
			return numericTextBox;
		}

		/// <summary>
		/// Items from the bound source must expose text and value members, as named by
		/// DataTextField and DataValueField.
		/// </summary>
		private DropDownList BuildProxyTypeDropDown()
		{
			DropDownList dropDown = new DropDownList();
			dropDown.TemplateControl = this;
			dropDown.ApplyStyleSheetSkin(this.Page);
			dropDown.ID = "ProxyTypeDropDown";
			dropDown.DataTextField = "text";
			dropDown.DataValueField = "value";
			dropDown.DataBinding += new EventHandler(this.ProxyTypeDropDown_DataBinding);
			return dropDown;
		}

		/// <summary>
		/// Holds ExceptionLabel inside the edit form so its text can change during a partial
		/// postback.
		/// </summary>
		private UpdatePanel BuildExceptionPanel()
		{
			UpdatePanel panel = new UpdatePanel();
			panel.TemplateControl = this;
			panel.ContentTemplate = new CompiledTemplateBuilder(new BuildTemplateMethod(this.BuildExceptionPanelContent));
			panel.ID = "ExceptionPanel";
			// Always mode refreshes this panel on every asynchronous postback, so a message set on
			// the label shows even when the trigger is outside the panel.
			panel.UpdateMode = UpdatePanelUpdateMode.Always;
			return panel;
		}

		/// <summary>
		/// Creates the label with empty text and stores it in ExceptionLabel before adding it to
		/// the container.
		/// </summary>
		private void BuildExceptionPanelContent(Control container)
		{
			IParserAccessor parser = container;
			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                    "));

			Label label = new Label();
			this.ExceptionLabel = label;
			label.TemplateControl = this;
			label.ApplyStyleSheetSkin(this.Page);
			label.ID = "ExceptionLabel";
			label.Text = "";
			parser.AddParsedSubObject(label);

			parser.AddParsedSubObject(this.CreateLiteral("\r\n                                "));
		}

		private SqlDataSource BuildProxyDataSource()
		{
			SqlDataSource dataSource = new SqlDataSource();
			this.ProxyDS = dataSource;
			dataSource.ID = "ProxyDS";
			// PXYID is the key for delete and update, so a row is found only by its ID.
			dataSource.DeleteCommand = "DELETE FROM [PROXYSERVERS] WHERE [PXYID] = @PXYID";
			dataSource.InsertCommand = "INSERT INTO [PROXYSERVERS] ([PXYID], [PXYDESC], [USERNAME], [HOSTNAME], [PASSWORD], [PXYTYPE], [PROXYPROTOTYPE], [PORT]) VALUES (@PXYID, @PXYDESC, @USERNAME, @HOSTNAME, @PASSWORD, @PXYTYPE, @PROXYPROTOTYPE, @PORT)";
			dataSource.SelectCommand = "SELECT [PXYID], [PXYDESC], [USERNAME], [HOSTNAME], [PASSWORD], [PXYTYPE], [PROXYPROTOTYPE], [PORT] FROM [PROXYSERVERS]";
			dataSource.UpdateCommand = "UPDATE [PROXYSERVERS] SET [PXYDESC] = @PXYDESC, [USERNAME] = @USERNAME, [HOSTNAME] = @HOSTNAME, [PASSWORD] = @PASSWORD, [PXYTYPE] = @PXYTYPE, [PROXYPROTOTYPE] = @PROXYPROTOTYPE, [PORT] = @PORT WHERE [PXYID] = @PXYID";

			// Converts an empty key to null, so a delete with a blank ID matches no row.
			dataSource.DeleteParameters.Add(CreateParameter("PXYID", TypeCode.String, true));

			// String fields keep empty text as an empty string, while the three integer fields
			// turn empty input into null.
			dataSource.UpdateParameters.Add(CreateParameter("PXYDESC", TypeCode.String, false));
			dataSource.UpdateParameters.Add(CreateParameter("USERNAME", TypeCode.String, false));
			dataSource.UpdateParameters.Add(CreateParameter("HOSTNAME", TypeCode.String, false));
			dataSource.UpdateParameters.Add(CreateParameter("PASSWORD", TypeCode.String, false));
			dataSource.UpdateParameters.Add(CreateParameter("PXYTYPE", TypeCode.Int32, true));
			dataSource.UpdateParameters.Add(CreateParameter("PROXYPROTOTYPE", TypeCode.Int32, true));
			dataSource.UpdateParameters.Add(CreateParameter("PORT", TypeCode.Int32, true));
			// PXYID is used only in the WHERE clause and is never in the SET list, so an existing
			// row's ID is not changed by an update.
			dataSource.UpdateParameters.Add(CreateParameter("PXYID", TypeCode.String, false));

			dataSource.InsertParameters.Add(CreateParameter("PXYID", TypeCode.String, false));
			dataSource.InsertParameters.Add(CreateParameter("PXYDESC", TypeCode.String, false));
			dataSource.InsertParameters.Add(CreateParameter("USERNAME", TypeCode.String, false));
			dataSource.InsertParameters.Add(CreateParameter("HOSTNAME", TypeCode.String, false));
			dataSource.InsertParameters.Add(CreateParameter("PASSWORD", TypeCode.String, false));
			dataSource.InsertParameters.Add(CreateParameter("PXYTYPE", TypeCode.Int32, true));
			dataSource.InsertParameters.Add(CreateParameter("PROXYPROTOTYPE", TypeCode.Int32, true));
			dataSource.InsertParameters.Add(CreateParameter("PORT", TypeCode.Int32, true));
			return dataSource;
		}

		/// <summary>
		/// With convertEmptyStringToNull true, an empty input becomes DBNull when the command runs
		/// instead of an empty string.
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
		/// The handler is created directly rather than loaded from its file, so
		/// InitializeAsUserControl is needed to attach it to the page and build its own child
		/// controls.
		/// </summary>
		private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler()
		{
			setup_exceptiondisplayhandler_ascx handler = new setup_exceptiondisplayhandler_ascx();
			this.ExceptionDisplayHandler = handler;
			((UserControl)handler).InitializeAsUserControl(this.Page);
			((Control)handler).ID = "ExceptionDisplayHandler";
			return handler;
		}

		/// <summary>
		/// Each form field reads the edit cell through BindingContainer, so these handlers work
		/// only when their control sits directly in the grid's form template.
		/// </summary>
		private void ProxyIDTB_DataBinding(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
			// The ID box is disabled when the current record is a GridRecord; since the UPDATE
			// finds rows by PXYID, keeping the ID fixed keeps edits aimed at the same row.
			textBox.Enabled = !(cell.CurrentRecord is GridRecord);
			textBox.Text = Convert.ToString(base.GetFieldValue("PXYID", cell), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// ProxyType is used as a list position, not a value, so it must be a valid index into what
		/// ProxyTypes returns; for example 1 selects the second item.
		/// </summary>
		private void ProxyTypeDropDown_DataBinding(object sender, EventArgs e)
		{
			DropDownList dropDown = (DropDownList)sender;
			dropDown.DataSource = base.ProxyTypes();
			// SelectedIndex is set before the list's own items are bound from DataSource, and the
			// control applies a pending selection once the items exist.
			dropDown.SelectedIndex = base.ProxyType();
		}

		/// <summary>
		/// Text is formatted with the current culture, so non-string values show in the user's
		/// regional format.
		/// </summary>
		private void DescriptionTB_DataBinding(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
			textBox.Text = Convert.ToString(base.GetFieldValue("PXYDESC", cell), CultureInfo.CurrentCulture);
		}

		private void ProxyServerTB_DataBinding(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
			textBox.Text = Convert.ToString(base.GetFieldValue("HOSTNAME", cell), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Existing records show their stored PORT converted to an integer; any other record starts
		/// at 0.
		/// </summary>
		private void PortNumTB_DataBinding(object sender, EventArgs e)
		{
			NumericTextBox numericTextBox = (NumericTextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)((Control)numericTextBox).BindingContainer;
			((BaseNumericTextBox)numericTextBox).Value = cell.CurrentRecord is GridRecord ? Convert.ToInt32(base.GetFieldValue("PORT", cell)) : 0;
		}

		private void UserNameTB_DataBinding(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
			textBox.Text = Convert.ToString(base.GetFieldValue("USERNAME", cell), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Reads the password through GetEncryptedValue rather than GetFieldValue, unlike every
		/// other field on the form.
		/// </summary>
		private void PasswordTB_DataBinding(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)textBox.BindingContainer;
			textBox.Text = Convert.ToString(base.GetEncryptedValue("PASSWORD", cell), CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Like the port field, only a GridRecord shows its stored PROXYPROTOTYPE value; any other
		/// record starts at 0.
		/// </summary>
		private void ProxyProtoTypeNumTB_DataBinding(object sender, EventArgs e)
		{
			NumericTextBox numericTextBox = (NumericTextBox)sender;
			GridFormEditCell cell = (GridFormEditCell)(object)((Control)numericTextBox).BindingContainer;
			((BaseNumericTextBox)numericTextBox).Value = cell.CurrentRecord is GridRecord ? Convert.ToInt32(base.GetFieldValue("PROXYPROTOTYPE", cell)) : 0;
		}
	}
}

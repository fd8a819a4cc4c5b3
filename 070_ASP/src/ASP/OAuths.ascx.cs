/*
 * Builds this user control's server control tree in code: a heading, a grid of OAuth settings
 * inside a conditionally refreshed UpdatePanel, an always-refreshed outer exception panel, an
 * exception display handler and a closing script tag. The grid shows only two columns. Its
 * form-mode template builds the full edit form for one record, and each input fills itself in its
 * DataBinding handler by reading a field from the GridFormEditCell that holds it. Several of the
 * built controls are kept in fields as they are created, so the rest of the class can reach them
 * after the tree exists.
 */
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Syncfusion.Web.UI.WebControls.Grid.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Common;
using Pelrobex.Utils.Entities;
using Pelrobex.IManWebUI.Controls;

namespace ASP
{
    /// <summary>
    /// Layout of the OAuth setup control
    /// </summary>
    public class setup_oauths_ascx : Pelrobex.IManWebUI.Setup.OAuths
    {
        /// <summary>
        /// FieldSeparator is placed between two controls that share one value cell. InnerSeparator
        /// pads the contents of the nested update panels. ButtonRowStart closes the current field
        /// row and opens a padded two-column row, and both button rows use it.
        /// </summary>
        private const string FieldSeparator = "\r\n                                            ";
        private const string InnerSeparator = "\r\n                                                    ";
        private const string ButtonRowStart = "\r\n                                        </td>\r\n                                    </tr>\r\n                                    <tr>\r\n                                        <td colspan=\"2\" style=\"padding-top: 10px; padding-bottom: 10px;\">\r\n                                            ";

        /// <summary>
        /// None of these fields is set by the constructor. Each is assigned only when the template
        /// that creates its control runs (BuildPersistentTokenContent, BuildTestContent or
        /// BuildExceptionContent), so each one is null until then.
        /// </summary>
        protected passwordctl_passwordfield_ascx PersistentTokenPwdCtl;
        protected Button TestBtn;
        protected Image CheckOKImage;
        protected Label ResultsLabel;
        protected Label ExceptionLabel;

        public setup_oauths_ascx()
        {
            // Gives the control ~/Setup/OAuths.ascx as its own location. Relative paths that are
            // resolved against the control, such as through TemplateSourceDirectory or ResolveUrl,
            // are based on that folder.
            AppRelativeVirtualPath = "~/Setup/OAuths.ascx";
        }


        /// <summary>
        /// Build the control tree
        /// </summary>
        protected override void FrameworkInitialize()
        {
            // The base call runs first, then the tree is built. FrameworkInitialize runs before
            // Init, so the child controls exist when Init and view-state loading reach them.
            base.FrameworkInitialize();
            BuildControlTree();
        }


        private void BuildControlTree()
        {
            // Children render in the order they are added. The literal strings carry the markup
            // between the controls, so any reordering here moves markup as well as controls.
            IParserAccessor tree = this;
            tree.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    <h3>OAuth 2.0 Authentication\r\n    </h3>\r\n    "));
            tree.AddParsedSubObject(BuildGridPanel());
            tree.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n"));
            tree.AddParsedSubObject(BuildOuterExceptionPanel());
            tree.AddParsedSubObject(new LiteralControl("\r\n<div>\r\n    "));
            tree.AddParsedSubObject(BuildExceptionDisplayHandler());
            tree.AddParsedSubObject(new LiteralControl("\r\n</div>\r\n\r\n<script src=\"../jscript/Tutorial.jsx\" type=\"text/javascript\"> </script>\r\n\r\n"));
        }


        private UpdatePanel BuildGridPanel()
        {
            // Assigned to the GridPanel field before the panel is set up. With Conditional mode,
            // the panel re-renders on an asynchronous postback only when one of its own child
            // controls or a trigger causes it, or when Update is called.
            UpdatePanel panel = new UpdatePanel();
            GridPanel = panel;
            // The template runs when the panel instantiates its content, not now, so the grid and
            // its OAuthGrid field come into being at that later point.
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildGridPanelContent);
            panel.ID = "GridPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }


        private void BuildGridPanelContent(Control container)
        {
            IParserAccessor parser = container;
            parser.AddParsedSubObject(new LiteralControl("\r\n            "));
            parser.AddParsedSubObject(BuildOAuthGrid());
            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
        }


        /// <summary>
        /// The grid listing the OAuth settings
        /// </summary>
        private GridGroupingControl BuildOAuthGrid()
        {
            // Skin values are applied first so that every explicit property set below overrides
            // the matching value from the page's stylesheet theme.
            GridGroupingControl grid = new GridGroupingControl();
            OAuthGrid = grid;
            grid.ApplyStyleSheetSkin(Page);
            // With callbacks off, grid actions go through ordinary postbacks, which the
            // surrounding UpdatePanel can turn into partial page updates.
            grid.EnableCallbacks = false;
            grid.ID = "OAuthGrid";
            grid.Width = Unit.Pixel(490);
            grid.DataSourceCachingMode = (DataSourceCachingMode)1;
            grid.AutoFormat = "VS 2008";
            grid.ShowGroupDropArea = false;
            grid.PostBackOnRowDblClick = true;
            // The table descriptor receives the columns and the edit-form template. The navigator
            // bar and four event handlers are then attached to the grid.
            BuildTableDescriptor(grid.TableDescriptor);
            grid.ButtonBars.Add(BuildNavigatorBar());
            grid.BarButtonItemClicked += OAuthGrid_BarButtonItemClicked;
            grid.PreRender += OAuthGrid_PreRender;
            grid.ExceptionRaised += OAuthGrid_ExceptionRaised;
            grid.RecordDeleting += OAuthGrid_RecordDeleting;
            return grid;
        }


        /// <summary>
        /// Only OAuthId and Description appear as grid columns. Every other field is shown and
        /// edited only through the form template that BuildEditForm produces.
        /// </summary>
        private void BuildTableDescriptor(GridTableDescriptor descriptor)
        {
            EditFormSettings settings;

            // The template is instantiated for each record being edited, inside a
            // GridFormEditCell. The DataBinding handlers rely on this when they cast
            // BindingContainer in EditCell.
            descriptor.FormModeTemplate = new CompiledTemplateBuilder(BuildEditForm);
            descriptor.AllowNew = true;
            descriptor.AllowEdit = true;
            descriptor.AllowRemove = true;
            // The same edit-mode value is set here and again on the EditFormSettings below. Keep
            // the two in step if either one changes.
            descriptor.FormEditMode = (TableEditMode)2;
            // The top-level group gets an empty caption that is also hidden, so no caption row is
            // shown above the records.
            descriptor.TopLevelGroupOptions.CaptionText = "";
            descriptor.TopLevelGroupOptions.ShowCaption = false;
            // Each column name must match a field of the bound records, because BuildColumn uses
            // it as the MappingName.
            descriptor.Columns.Add(BuildColumn("OAuthId", "OAuth Id"));
            descriptor.Columns.Add(BuildColumn("Description", "Description"));
            settings = new EditFormSettings();
            settings.FormEditMode = (TableEditMode)2;
            descriptor.EditFormSettings = settings;
            descriptor.CurrentRecordContextChange += Table_CurrentRecordContextChange;
        }


        private static GridColumnDescriptor BuildColumn(string mappingName, string headerText)
        {
            // Name and MappingName both take the field name, so a column can be found by the same
            // name that binds it.
            GridColumnDescriptor column = new GridColumnDescriptor();
            column.Name = mappingName;
            column.MappingName = mappingName;
            column.HeaderText = headerText;
            return column;
        }


        /// <summary>
        /// The seven items appear in the bar in the order they are added. They all use the system
        /// control colour as their button background.
        /// </summary>
        private static NavigatorBar BuildNavigatorBar()
        {
            NavigatorBar bar = new NavigatorBar();
            bar.ButtonBackColor = System.Drawing.SystemColors.Control;
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)1));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)5));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)10));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)12));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)14));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)11));
            bar.BarItems.Add(BuildBarItem((ButtonBarItemType)15));
            return bar;
        }


        private static ButtonBarItem BuildBarItem(ButtonBarItemType itemType)
        {
            ButtonBarItem item = new ButtonBarItem();
            item.ButtonBarItemType = itemType;
            return item;
        }


        /// <summary>
        /// The edit form of an OAuth setting
        /// </summary>
        private void BuildEditForm(Control container)
        {
            // Lays the form out as table rows. Each RowLiteral call closes the previous value cell
            // and row, then opens a new row with a caption and an open value cell. The order of
            // the calls below is therefore the order of the rows, and every control added after a
            // RowLiteral lands in its value cell. OAuthScriptCtl comes before the table, and the
            // exception panel comes after it, inside outerOAuthLeft.
            IParserAccessor form = container;
            TextBox oAuthIdTextBox;
            TextBox textBox;

            form.AddParsedSubObject(new LiteralControl("\r\n                        "));
            form.AddParsedSubObject(CreateUserControl<setup_oauthscriptctl_ascx>("OAuthScriptCtl"));
            form.AddParsedSubObject(new LiteralControl("\r\n                        <div style=\"float: left\">\r\n                            "));
            // This literal opens the table and the first row's value cell itself. That is why the
            // ID field is the only one not preceded by RowLiteral.
            form.AddParsedSubObject(new LiteralControl("\r\n                            <div id=\"outerOAuthLeft\">\r\n                                <table class=\"setuptable\">\r\n                                    <tr>\r\n                                        <th scope=\"col\" class=\"fields\" />\r\n                                        <th scope=\"row\" class=\"values\" />\r\n                                    </tr>\r\n                                    <tr>\r\n                                        <td>ID:\r\n                                        </td>\r\n                                        <td>\r\n                                            "));

            oAuthIdTextBox = CreateControl<TextBox>("OAuthIdTB");
            oAuthIdTextBox.MaxLength = 12;
            oAuthIdTextBox.CssClass = "textfield small OAuthIdTB";
            // For an existing record, the cell's current record is a GridRecord, so the ID box is
            // disabled and a saved ID cannot be changed. For a new entry it stays enabled. A null
            // field converts to an empty string.
            oAuthIdTextBox.DataBinding += (sender, e) =>
            {
                GridFormEditCell cell = EditCell(oAuthIdTextBox);
                oAuthIdTextBox.Enabled = !(cell.CurrentRecord is GridRecord);
                oAuthIdTextBox.Text = Convert.ToString(GetFieldValue("OAuthId", cell), CultureInfo.CurrentCulture);
            };
            form.AddParsedSubObject(oAuthIdTextBox);
            form.AddParsedSubObject(new LiteralControl(FieldSeparator));
            // Each validator sits in the same cell as its input and finds it by the ID string. All
            // of them use the RequiredFields validation group, so they fire only for validation of
            // that group.
            form.AddParsedSubObject(BuildRequiredValidator("OAuthIdValidator", "OAuthIdTB", "An ID is required."));

            form.AddParsedSubObject(RowLiteral("Request Type:"));
            form.AddParsedSubObject(BuildRequestTypeDropDown());

            form.AddParsedSubObject(RowLiteral("Override Response MimeType:"));
            form.AddParsedSubObject(BuildResponseMimeTypeDropDown());

            form.AddParsedSubObject(RowLiteral("Description:"));
            form.AddParsedSubObject(BuildBoundTextBox("DescriptionTB", 60, "textfield large", "Description"));
            form.AddParsedSubObject(new LiteralControl(FieldSeparator));
            form.AddParsedSubObject(BuildRequiredValidator("RequiredFieldValidator2", "DescriptionTB", "A description is required."));

            form.AddParsedSubObject(RowLiteral("Authorise URL:"));
            textBox = BuildBoundTextBox("AuthoriseURLTB", 1000, "textfield large AuthoriseURLTB", "AuthoriseURL");
            // These attributes are rendered onto the input as written, for client-side script. The
            // Authorise URL box has no validator, while the Token URL box below does.
            textBox.Attributes["ng-blur"] = "showValues();";
            textBox.Attributes["ng-model"] = "text";
            form.AddParsedSubObject(textBox);

            form.AddParsedSubObject(RowLiteral("Token Endpoint URL:"));
            textBox = BuildBoundTextBox("TokenURLTB", 1000, "textfield large TokenURLTB", "TokenURL");
            textBox.Attributes["ng-blur"] = "showValues();";
            textBox.Attributes["ng-model"] = "text";
            form.AddParsedSubObject(textBox);
            form.AddParsedSubObject(new LiteralControl(FieldSeparator));
            form.AddParsedSubObject(BuildRequiredValidator("RequiredFieldValidator3", "TokenURLTB", "An endpoint URL is required."));

            form.AddParsedSubObject(RowLiteral("Client ID:"));
            textBox = BuildBoundTextBox("ConsumerKeyTB", 1000, "textfield large", "ConsumerKey");
            textBox.ToolTip = "%[client_id]";
            form.AddParsedSubObject(textBox);

            form.AddParsedSubObject(RowLiteral("Client Secret:"));
            // The secret and the password use the password user control with different length
            // limits: 400 for the secret and 150 for the password.
            form.AddParsedSubObject(BuildPasswordControl("ConsumerSecretPwdCtl", "ConsumerSecret", "%[client_secret]", 400));

            form.AddParsedSubObject(RowLiteral("User Name:"));
            textBox = BuildBoundTextBox("UserNameTB", 1000, "textfield large", "UserName");
            textBox.ToolTip = "%[user_name]";
            form.AddParsedSubObject(textBox);

            form.AddParsedSubObject(RowLiteral("Password:"));
            form.AddParsedSubObject(BuildPasswordControl("PasswordPwdCtl", "Password", "%[password]", 150));

            form.AddParsedSubObject(RowLiteral("Basic Authentication:"));
            // All three radio buttons share the group BasicAuthRBGroup, so the browser lets only
            // one be checked. For a new entry, only Neither starts checked. For an existing
            // record, each button reads its own field, and the third reads the field named
            // NeitherAsBasicCB.
            form.AddParsedSubObject(BuildBasicAuthRadioButton("UserAsBasicCB", "User Name/Password", "UserAsBasic", false));
            form.AddParsedSubObject(new LiteralControl(FieldSeparator));
            form.AddParsedSubObject(BuildBasicAuthRadioButton("ConsumerAsBasicCB", "Client Id/Secret", "ConsumerAsBasic", false));
            form.AddParsedSubObject(new LiteralControl(FieldSeparator));
            form.AddParsedSubObject(BuildBasicAuthRadioButton("NeitherAsBasicCB", "Neither", "NeitherAsBasicCB", true));

            form.AddParsedSubObject(RowLiteral("Token Request Headers:"));
            form.AddParsedSubObject(BuildBoundTextBox("TokenRequestHeadersTB", 1000, "textfield large", "TokenRequestHeaders"));

            form.AddParsedSubObject(RowLiteral("Token Request Settings:"));
            form.AddParsedSubObject(BuildBoundTextBox("TokenRequestSettingsTB", 1000, "textfield large", "TokenRequestSettings"));

            form.AddParsedSubObject(RowLiteral("Refresh Request Settings:"));
            form.AddParsedSubObject(BuildBoundTextBox("RefreshRequestSettingsTB", 1000, "textfield large", "RefreshRequestSettings"));

            form.AddParsedSubObject(RowLiteral("Token Request User Agent:"));
            form.AddParsedSubObject(BuildBoundTextBox("TokenRequestUserAgentTB", 1000, "textfield large", "TokenRequestUserAgent"));

            form.AddParsedSubObject(RowLiteral("Persist Token:"));
            // Persist Token and Trace both start unchecked for a new entry and show the stored
            // flag for an existing record.
            form.AddParsedSubObject(BuildBoundCheckBox(CreateControl<CheckBox>("PersistTokenCB"), "PersistToken", false));

            form.AddParsedSubObject(RowLiteral("Persistent Token:"));
            // The persistent token sits in its own conditional update panel, so that region can be
            // re-rendered apart from the rest of the form.
            form.AddParsedSubObject(BuildPersistentTokenUpdatePanel());

            form.AddParsedSubObject(RowLiteral("Token Path:"));
            form.AddParsedSubObject(BuildBoundTextBox("TokenPathTB", 1000, "textfield large", "TokenPath"));

            form.AddParsedSubObject(RowLiteral("Error Path:"));
            form.AddParsedSubObject(BuildBoundTextBox("ErrorPathTB", 1000, "textfield large", "ErrorPath"));

            form.AddParsedSubObject(RowLiteral("Connection Timeout (s):"));
            // A whole-number field limited to 0 through 300, matching the seconds unit in its
            // caption.
            form.AddParsedSubObject(BuildConnectionTimeoutTextBox());

            form.AddParsedSubObject(RowLiteral("Authenticated Headers:"));
            form.AddParsedSubObject(BuildBoundTextBox("AuthenticatedHeadersTB", 1000, "textfield large", "AuthenticatedHeaders"));

            form.AddParsedSubObject(RowLiteral("Authenticated Header Token:"));
            form.AddParsedSubObject(BuildBoundTextBox("AuthHeaderTokenTB", 1000, "textfield large", "AuthHeaderToken"));

            form.AddParsedSubObject(RowLiteral("Authenticated Prefix:"));
            form.AddParsedSubObject(BuildBoundTextBox("AuthenticatedPrefixTB", 1000, "textfield large", "AuthenticatedPrefix"));

            form.AddParsedSubObject(RowLiteral("Test URL:"));
            form.AddParsedSubObject(BuildBoundTextBox("TestURLTB", 1000, "textfield large", "TestUrl"));

            form.AddParsedSubObject(RowLiteral("Trace:"));
            form.AddParsedSubObject(BuildBoundCheckBox(CreateControl<CheckBox>("TraceCB"), "Trace", false));

            // Both buttons get a full-width padded row: first the Authorise button, then the test
            // panel.
            form.AddParsedSubObject(new LiteralControl(ButtonRowStart));
            form.AddParsedSubObject(BuildAuthoriseButton());

            form.AddParsedSubObject(new LiteralControl(ButtonRowStart));
            form.AddParsedSubObject(BuildTestUpdatePanel());

            // Closes the last button row and the table. Only after this is the exception panel
            // added, so it sits below the form.
            form.AddParsedSubObject(new LiteralControl("\r\n                                        </td>\r\n                                    </tr>\r\n\r\n                                </table>\r\n                                "));
            form.AddParsedSubObject(BuildExceptionPanel());
            form.AddParsedSubObject(new LiteralControl("\r\n                            </div>\r\n                        </div>\r\n                        <div class=\"previewContent\">\r\n                        </div>\r\n                        "));
            form.AddParsedSubObject(new LiteralControl("\r\n                    "));
        }


        /// <summary>
        /// Splices the caption straight into the markup without encoding, so callers must pass
        /// HTML-safe text. For example, RowLiteral("Trace:") emits
        /// "&lt;/td&gt;&lt;/tr&gt;&lt;tr&gt;&lt;td&gt;Trace:&lt;/td&gt;&lt;td&gt;" with
        /// indentation, which leaves the value cell open for the next control.
        /// </summary>
        private static LiteralControl RowLiteral(string caption)
        {
            return new LiteralControl("\r\n                                        </td>\r\n                                    </tr>\r\n                                    <tr>\r\n                                        <td>" + caption + "\r\n                                        </td>\r\n                                        <td>\r\n                                            ");
        }


        private T CreateControl<T>(string id) where T : WebControl, new()
        {
            // The skin is applied before the ID and before the caller sets any properties, so the
            // caller's settings win over skin values.
            T control = new T();
            control.ApplyStyleSheetSkin(Page);
            control.ID = id;
            return control;
        }


        private T CreateUserControl<T>(string id) where T : UserControl, new()
        {
            T control = new T();
            // A user control made with new is not loaded the way a declared one is. This call ties
            // it to the page and runs the initialization a declared user control would get.
            control.InitializeAsUserControl(Page);
            control.ID = id;
            return control;
        }


        private static GridFormEditCell EditCell(Control control)
        {
            // Inside the form template, a control's BindingContainer is the GridFormEditCell the
            // template was instantiated into. The direct cast throws InvalidCastException if one
            // of these controls is used anywhere else.
            return (GridFormEditCell)control.BindingContainer;
        }


        private RequiredFieldValidator BuildRequiredValidator(string id, string controlToValidate, string message)
        {
            RequiredFieldValidator validator = CreateControl<RequiredFieldValidator>(id);
            validator.ControlToValidate = controlToValidate;
            // Dynamic display takes up layout space only while the check fails. The "*" child
            // becomes the text shown in place, while ErrorMessage feeds a validation summary and
            // ToolTip shows on hover.
            validator.Display = ValidatorDisplay.Dynamic;
            validator.ErrorMessage = message;
            validator.ToolTip = message;
            validator.ValidationGroup = "RequiredFields";
            ((IParserAccessor)validator).AddParsedSubObject(new LiteralControl("*"));
            return validator;
        }


        private TextBox BuildBoundTextBox(string id, int maxLength, string cssClass, string fieldName)
        {
            TextBox textBox = CreateControl<TextBox>(id);
            textBox.Enabled = true;
            textBox.MaxLength = maxLength;
            textBox.CssClass = cssClass;
            // The lambda captures the text box and the field name. At bind time it reads that
            // field from the box's own edit cell. For example, TokenPathTB shows the record's
            // TokenPath, or an empty string when the field is null.
            textBox.DataBinding += (sender, e) =>
                textBox.Text = Convert.ToString(GetFieldValue(fieldName, EditCell(textBox)), CultureInfo.CurrentCulture);
            return textBox;
        }


        private DropDownList BuildRequestTypeDropDown()
        {
            DropDownList dropDown = CreateControl<DropDownList>("TokenRequestTypeDD");
            dropDown.CssClass = "medium requestTypeDD";
            // Items display each pair's Value and post back its Key. AutoPostBack is off, so the
            // selection is read only when the form is submitted.
            dropDown.DataTextField = "Value";
            dropDown.DataValueField = "Key";
            dropDown.AutoPostBack = false;
            // The source and index are set inside the DataBinding event because the list binds its
            // items right after raising that event. A SelectedIndex set before the items exist is
            // held and applied once they do.
            dropDown.DataBinding += (sender, e) =>
            {
                dropDown.DataSource = OAuthTokenRequestTypes();
                dropDown.SelectedIndex = GetRequestTypeIndex(EditCell(dropDown));
            };
            return dropDown;
        }


        private DropDownList BuildResponseMimeTypeDropDown()
        {
            DropDownList dropDown = CreateControl<DropDownList>("ResponseMimeTypeDD");
            dropDown.CssClass = "medium";
            dropDown.DataTextField = "Value";
            dropDown.DataValueField = "Key";
            dropDown.AutoPostBack = false;
            // Same pattern as the request-type list, but with the MIME-type pairs and the index
            // from GetMimeTypeTypeIndex.
            dropDown.DataBinding += (sender, e) =>
            {
                dropDown.DataSource = ResponseMimetypes();
                dropDown.SelectedIndex = GetMimeTypeTypeIndex(EditCell(dropDown));
            };
            return dropDown;
        }


        private passwordctl_passwordfield_ascx BuildPasswordControl(string id, string fieldName, string toolTip, int maxLength)
        {
            passwordctl_passwordfield_ascx password = CreateUserControl<passwordctl_passwordfield_ascx>(id);
            password.FieldName = fieldName;
            password.ToolTip = toolTip;
            password.MaxLength = maxLength;
            // At bind time, the control receives the stored value, the full type name of OAuth and
            // the record's OAuthId. All three are read from the same edit cell as the control.
            password.DataBinding += (sender, e) =>
            {
                GridFormEditCell cell = EditCell(password);
                password.Password = Convert.ToString(GetFieldValue(fieldName, cell), CultureInfo.CurrentCulture);
                password.EntityType = typeof(OAuth).FullName;
                password.EntityId = Convert.ToString(GetFieldValue("OAuthId", cell), CultureInfo.CurrentCulture);
            };
            return password;
        }


        private RadioButton BuildBasicAuthRadioButton(string id, string text, string fieldName, bool newRecordValue)
        {
            RadioButton radioButton = CreateControl<RadioButton>(id);
            radioButton.GroupName = "BasicAuthRBGroup";
            radioButton.Text = text;
            // RadioButton derives from CheckBox, so the same binder fills its Checked state.
            BuildBoundCheckBox(radioButton, fieldName, newRecordValue);
            return radioButton;
        }


        /// <summary>
        /// Bind a check box to a field; a new record shows the given value
        /// </summary>
        private CheckBox BuildBoundCheckBox(CheckBox checkBox, string fieldName, bool newRecordValue)
        {
            checkBox.DataBinding += (sender, e) =>
            {
                GridFormEditCell cell = EditCell(checkBox);
                // A new entry, whose current record is not a GridRecord, gets newRecordValue. An
                // existing record gets Convert.ToBoolean of the field, and a null field gives
                // false. For example, the Neither radio button on a new entry is checked because
                // its newRecordValue is true.
                checkBox.Checked = cell.CurrentRecord is GridRecord ? Convert.ToBoolean(GetFieldValue(fieldName, cell)) : newRecordValue;
            };
            return checkBox;
        }


        private UpdatePanel BuildPersistentTokenUpdatePanel()
        {
            UpdatePanel panel = new UpdatePanel();
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildPersistentTokenContent);
            panel.ID = "PersistentTokenUpdatePanel";
            // Conditional mode, like GridPanel: this panel re-renders only when its own content
            // triggers it, a trigger fires or Update is called.
            panel.UpdateMode = UpdatePanelUpdateMode.Conditional;
            return panel;
        }


        private void BuildPersistentTokenContent(Control container)
        {
            IParserAccessor parser = container;
            passwordctl_passwordfield_ascx password;

            parser.AddParsedSubObject(new LiteralControl(InnerSeparator));

            // Kept in the PersistentTokenPwdCtl field. Unlike the other password controls, its
            // binder calls the one-argument GetFieldValue overload and does not pass the edit
            // cell.
            password = CreateUserControl<passwordctl_passwordfield_ascx>("PersistentTokenPwdCtl");
            PersistentTokenPwdCtl = password;
            password.FieldName = "PersistentToken";
            password.ToolTip = "%[token]";
            password.DataBinding += (sender, e) =>
            {
                password.Password = Convert.ToString(GetFieldValue("PersistentToken"), CultureInfo.CurrentCulture);
                password.EntityType = typeof(OAuth).FullName;
                password.EntityId = Convert.ToString(GetFieldValue("OAuthId"), CultureInfo.CurrentCulture);
            };
            parser.AddParsedSubObject(password);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                                "));
        }


        private NumericTextbox BuildConnectionTimeoutTextBox()
        {
            NumericTextbox numeric = new NumericTextbox();
            numeric.ID = "ConnectionTimeoutNumTB";
            numeric.CssClass = "textfield verysmall";
            numeric.Decimals = 0;
            // Decimals 0 with a range of 0 through 300. A null field converts to 0, and a
            // non-numeric value makes Convert.ToInt32 throw FormatException during binding.
            numeric.Minimum = 0m;
            numeric.Maximum = 300m;
            numeric.DataBinding += (sender, e) =>
                numeric.Value = Convert.ToInt32(GetFieldValue("ConnectionTimeout", EditCell(numeric)));
            return numeric;
        }


        private Button BuildAuthoriseButton()
        {
            Button button = CreateControl<Button>("AuthoriseBtn");
            button.Text = "Authorise";
            button.CssClass = "button authorise authoriseButton";
            button.Width = Unit.Pixel(100);
            // This button sits outside any update panel of its own in the form; its click goes to
            // AuthoriseBtn_Click.
            button.Click += AuthoriseBtn_Click;
            return button;
        }


        private UpdatePanel BuildTestUpdatePanel()
        {
            // No UpdateMode is set, so the panel keeps the UpdatePanel default, Always.
            UpdatePanel panel = new UpdatePanel();
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildTestContent);
            panel.ID = "TestUpdatePanel";
            return panel;
        }


        /// <summary>
        /// The test button with its result
        /// </summary>
        private void BuildTestContent(Control container)
        {
            // Places the Test button, a result icon and a result label together inside the test
            // panel, so a test postback re-renders all three. Each control is stored in its field
            // as it is created.
            IParserAccessor parser = container;
            Button button;
            Image image;
            Label label;

            parser.AddParsedSubObject(new LiteralControl(InnerSeparator));

            button = CreateControl<Button>("TestBtn");
            TestBtn = button;
            button.Text = "Test";
            button.CssClass = "button refresh";
            button.Width = Unit.Pixel(90);
            button.Click += TestBtn_Click;
            parser.AddParsedSubObject(button);

            parser.AddParsedSubObject(new LiteralControl(InnerSeparator));

            image = CreateControl<Image>("CheckOKImage");
            CheckOKImage = image;
            image.ImageUrl = "";
            image.CssClass = "setupitemresulticon";
            // The icon starts hidden, with an empty image URL. Showing it requires changing both
            // the style and the ImageUrl.
            image.Attributes["Style"] = "display: none";
            parser.AddParsedSubObject(image);

            parser.AddParsedSubObject(new LiteralControl("\r\n                                                    <span style=\"display: inline\" class=\"inputname\">\r\n                                                        "));

            label = CreateControl<Label>("ResultsLabel");
            ResultsLabel = label;
            label.Text = "";
            label.CssClass = "scriptEvalExceptionLabel";
            parser.AddParsedSubObject(label);

            parser.AddParsedSubObject(new LiteralControl("</span>\r\n                                                "));
        }


        private UpdatePanel BuildExceptionPanel()
        {
            UpdatePanel panel = new UpdatePanel();
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildExceptionContent);
            panel.ID = "ExceptionPanel";
            // Always mode re-renders this panel on every asynchronous postback, so text put into
            // ExceptionLabel appears whichever control started the postback.
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }


        private void BuildExceptionContent(Control container)
        {
            IParserAccessor parser = container;
            Label label;

            parser.AddParsedSubObject(new LiteralControl("\r\n                                        "));
            label = CreateControl<Label>("ExceptionLabel");
            ExceptionLabel = label;
            label.Text = "";
            parser.AddParsedSubObject(label);
            parser.AddParsedSubObject(new LiteralControl("\r\n                                    "));
        }


        private UpdatePanel BuildOuterExceptionPanel()
        {
            UpdatePanel panel = new UpdatePanel();
            // Stored in OuterExceptionPanel. This panel sits outside the grid, so its message can
            // show even when the edit form is not open. Always mode refreshes it on every
            // asynchronous postback.
            OuterExceptionPanel = panel;
            panel.ContentTemplate = new CompiledTemplateBuilder(BuildOuterExceptionContent);
            panel.ID = "OuterExceptionPanel";
            panel.UpdateMode = UpdatePanelUpdateMode.Always;
            return panel;
        }


        private void BuildOuterExceptionContent(Control container)
        {
            IParserAccessor parser = container;
            Label label;

            parser.AddParsedSubObject(new LiteralControl("\r\n        "));
            label = CreateControl<Label>("OuterExceptionLabel");
            // Stored in OuterExceptionLabel and starts with empty text, so the panel renders
            // nothing visible until text is assigned.
            OuterExceptionLabel = label;
            label.Text = "";
            parser.AddParsedSubObject(label);
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
        }


        private setup_exceptiondisplayhandler_ascx BuildExceptionDisplayHandler()
        {
            // Created as a user control and kept in the ExceptionDisplayHandler field. It sits in
            // its own div after the outer exception panel.
            setup_exceptiondisplayhandler_ascx handler = CreateUserControl<setup_exceptiondisplayhandler_ascx>("ExceptionDisplayHandler");
            ExceptionDisplayHandler = handler;
            return handler;
        }
    }
}

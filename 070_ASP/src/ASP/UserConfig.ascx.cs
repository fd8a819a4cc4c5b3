/*
 * Builds the control tree of a user-account form and binds its fields to the account exposed by
 * the UserConfig base class. FrameworkInitialize calls __BuildControlTree, which calls one builder
 * per element in markup order. Literal HTML fragments and server controls are added alternately to
 * this control, and each server-control builder stores its control in the matching inherited
 * field, sets its properties and hooks a DataBinding handler. When DataBind runs, those handlers
 * copy MembershipUser values into the boxes and checkboxes and show or hide rows and the Save
 * button by IsUserAccess. Save posts back to CommandSave_Click after validating the ChangePassword
 * group, and most builders also report their control to an optional tracing helper that does
 * nothing when it cannot be loaded.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Pelrobex.IManWebUI;

namespace ASP
{
    /// <summary>
    /// Derives from UserConfig, which supplies the control fields assigned below (UserIdTB,
    /// SaveButton and the rest) and the members the binding handlers call: MembershipUser,
    /// IsUserAccess, IsNewRecord, GetLanguageValue and CommandSave_Click. This class adds only the
    /// layout, the property settings and the wiring between those members and the controls.
    /// </summary>
    [System.Runtime.CompilerServices.CompilerGlobalScope()]
    public class memberpages_userconfig_ascx : Pelrobex.IManWebUI.UserConfig
    {
        /// <summary>
        /// Typed view of the request's profile. The cast returns null when Context.Profile is null
        /// and throws InvalidCastException when it holds some other profile type.
        /// </summary>
        protected ProfileCommon Profile
        {
            get { return (ProfileCommon)Context.Profile; }
        }

        /// <summary>
        /// Typed view of the HttpApplication serving the current request. The cast throws
        /// InvalidCastException if that instance is not a global_asax.
        /// </summary>
        protected global_asax ApplicationInstance
        {
            get
            {
                return (global_asax)this.Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Creates the User Id box, stores it in UserIdTB and wires its binding. __BuildControlTree
        /// calls it once per instance, so the inherited field refers to the very box that is
        /// rendered and posted back.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlUserIdTB() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            // When a WebObjectActivator is registered, the box comes from that service provider;
            // otherwise it is constructed directly. The same two-way choice recurs in the builders
            // below for the named controls and the table rows, while the table cells are always
            // created with new.
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.UserIdTB = __ctrl;
            // The page's theme skin is applied before the properties below, so the CssClass and
            // MaxLength set next replace any values the skin gives those same properties.
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "UserIdTB";
            __ctrl.CssClass = "textfield small";
            // MaxLength renders as a maxlength attribute, a limit the browser applies while
            // typing; the server does not cut a longer posted value. The other text boxes use 255,
            // 128 and 60 in the same way.
            __ctrl.MaxLength = 60;
            // Attaching the handler does not run it; it fires only when DataBind is called on this
            // control or one of its ancestors, and until then the box keeps its default text and
            // enabled state.
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingUserIdTB);
            // Hands the control, the markup path and the numbers and flag in this array to the
            // tracing helper. When that helper was not found the call does nothing, so these
            // values never change the rendered output.
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    378,
                    188,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Fills the User Id box from MembershipUser.UserName and enables it only when
        /// IsNewRecord() returns true. MembershipUser must be non-null whenever binding runs;
        /// otherwise reading UserName throws NullReferenceException, and the same precondition
        /// holds for every handler below that reads the account.
        /// </summary>
        public void __DataBindingUserIdTB(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox __ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            // A false result renders the input disabled, and browsers do not submit the value of a
            // disabled input, so an existing account's id is shown but not posted back from this
            // box.
            __ctrl.Enabled = this.IsNewRecord();
            // Convert.ToString with a string argument returns that string unchanged, so the
            // culture has no effect here, and a null UserName leaves the box showing empty text.
            __ctrl.Text = 
        System.Convert.ToString(((System.Web.Security.MembershipUser)(this.MembershipUser)).UserName, System.Globalization.CultureInfo.CurrentCulture)
        ;
        }

        /// <summary>
        /// Opening markup of the form: the fieldtable div, the table with its fieldname and field
        /// column classes, and the first row up to the open cell that holds the User Id box. The
        /// fragment ends inside that cell, so UserIdTB must be the next child added after it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control2() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n\r\n<div id=\"fieldtable\">\r\n    <table>\r\n        <col class=\"fieldname\" />\r\n        <col class=\"field\" />\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname\">User Id</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    131,
                    247,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Closes the User Id cell and row and opens the User Name row up to its input cell, so it
        /// has to sit between UserIdTB and UserNameTB in the tree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control3() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname inlineinput\">User Name</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    566,
                    191,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the User Name box with a 255-character limit and the medium text-field class,
        /// stores it in UserNameTB and hooks its binding handler.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlUserNameTB() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.UserNameTB = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "UserNameTB";
            __ctrl.CssClass = "textfield medium";
            __ctrl.MaxLength = 255;
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingUserNameTB);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    757,
                    160,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// The User Name box is bound to MembershipUser.Comment, not to UserName, so whatever the
        /// account stores as its comment is what appears under the User Name label. A null Comment
        /// leaves the box empty.
        /// </summary>
        public void __DataBindingUserNameTB(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox __ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Text = 
        System.Convert.ToString(((System.Web.Security.MembershipUser)(this.MembershipUser)).Comment, System.Globalization.CultureInfo.CurrentCulture)
        ;
        }

        /// <summary>
        /// Closes the User Name row and opens the Email Address row up to the cell that holds
        /// EmailAddressTB.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control4() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname\">Email Address</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    917,
                    183,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the email box with a 128-character limit, stores it in EmailAddressTB and hooks
        /// its binding handler.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlEmailAddressTB() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.EmailAddressTB = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "EmailAddressTB";
            __ctrl.CssClass = "textfield medium";
            __ctrl.MaxLength = 128;
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingEmailAddressTB);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1100,
                    162,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Fills the email box from MembershipUser.Email. Unlike the User Id box its Enabled state
        /// is not touched by binding, so it stays editable whether or not the record is new.
        /// </summary>
        public void __DataBindingEmailAddressTB(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.TextBox __ctrl = ((System.Web.UI.WebControls.TextBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Text = 
        System.Convert.ToString(((System.Web.Security.MembershipUser)(this.MembershipUser)).Email, System.Globalization.CultureInfo.CurrentCulture)
        ;
        }

        /// <summary>
        /// Closes the Email row. The next three rows are HtmlTableRow server controls rather than
        /// literal markup, which is what lets their Visible be switched at binding time.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control5() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1262,
                    44,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Label text for the first cell of the Enabled row; it becomes the only child of the cell
        /// built in __BuildControl__control8.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control9() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                <span class=\"inputname\">Enabled</span>\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1374,
                    70,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Enabled label cell as a td created with new. AddParsedSubObject through
        /// IParserAccessor adds a child the same way the markup parser does, so the literal becomes
        /// the cell's content.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control8() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control9();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1370,
                    79,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Whitespace placed before the checkbox inside the value cell; it affects only the layout
        /// of the emitted HTML.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control11() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1467,
                    18,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Enabled checkbox and stores it in IsActiveChkBox. It sets no text or
        /// CssClass of its own, so its appearance comes from the skin applied just below and the
        /// page's styles.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlIsActiveChkBox() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.CheckBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.CheckBox();
            }
            this.IsActiveChkBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "IsActiveChkBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingIsActiveChkBox);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1485,
                    107,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Checks the box when MembershipUser.IsApproved is true, so the Enabled row shows the
        /// account's approval flag.
        /// </summary>
        public void __DataBindingIsActiveChkBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Checked = ((System.Web.Security.MembershipUser)(this.MembershipUser)).IsApproved;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control12() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1592,
                    14,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Enabled value cell with three children in this order: whitespace,
        /// IsActiveChkBox, whitespace. The order of the AddParsedSubObject calls is the order in
        /// which they render.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control10() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control11();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.CheckBox __ctrl2;
            __ctrl2 = this.__BuildControlIsActiveChkBox();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control12();

            __parser.AddParsedSubObject(__ctrl3);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1463,
                    148,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Adds the label cell and then the value cell to the row's Cells collection. Swapping the
        /// two calls would swap the columns, putting the checkbox under the fieldname column class
        /// and the label under the field class.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control7(System.Web.UI.HtmlControls.HtmlTableCellCollection __ctrl) {

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl1;
            __ctrl1 = __BuildControl__control8();

            __ctrl.Add(__ctrl1);

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl2;
            __ctrl2 = __BuildControl__control10();

            __ctrl.Add(__ctrl2);
        }

        /// <summary>
        /// Builds the Enabled row as an HtmlTableRow so that binding can set its Visible; a hidden
        /// row renders nothing at all, its checkbox included.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableRow __BuildControl__control6() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.HtmlControls.HtmlTableRow)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTableRow))));
            }
            else {
                __ctrl = 
                new System.Web.UI.HtmlControls.HtmlTableRow();
            }
            // Cells are added before the DataBinding handler is attached; the handler only changes
            // Visible, so it does not rely on the cells being present.
            this.__BuildControl__control7(__ctrl.Cells);

            __ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control6);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1306,
                    320,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Shows the Enabled row only when IsUserAccess is false. The Locked Out and Administrator
        /// Access rows use the same rule, while the Current Password row and the Save button use
        /// the opposite one, so for a given IsUserAccess value exactly one of the two sets appears.
        /// </summary>
        public void __DataBinding__control6(object sender, System.EventArgs e) {
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl = ((System.Web.UI.HtmlControls.HtmlTableRow)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            // An invisible control is not rendered, so when IsUserAccess is true this row's
            // checkbox is neither shown nor posted back. Before any DataBind the row keeps its
            // default Visible of true.
            __ctrl.Visible = !this.IsUserAccess;
        }

        /// <summary>
        /// Whitespace between the Enabled row and the Locked Out row; it only spaces the emitted
        /// HTML.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control13() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n        ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1626,
                    10,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Label text for the Locked Out row's first cell, held as the only child of the cell from
        /// __BuildControl__control16.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control17() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                <span class=\"inputname\">Locked Out</span>\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1704,
                    73,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Locked Out label cell in the same way as the Enabled label cell: a new td
        /// with one literal child.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control16() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control17();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1700,
                    82,
                    false});
            return __ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control19() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1800,
                    18,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Locked Out checkbox and stores it in IsLockedChkBox, with the same
        /// skin-first order as the other controls.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlIsLockedChkBox() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.CheckBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.CheckBox();
            }
            this.IsLockedChkBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "IsLockedChkBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingIsLockedChkBox);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1818,
                    108,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Checks the box when MembershipUser.IsLockedOut is true. As with the other rows, binding
        /// only reads from the account into the control.
        /// </summary>
        public void __DataBindingIsLockedChkBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Checked = ((System.Web.Security.MembershipUser)(this.MembershipUser)).IsLockedOut;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control20() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1926,
                    14,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Locked Out value cell: whitespace, IsLockedChkBox, whitespace, rendered in
        /// that order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control18() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control19();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.CheckBox __ctrl2;
            __ctrl2 = this.__BuildControlIsLockedChkBox();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control20();

            __parser.AddParsedSubObject(__ctrl3);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1796,
                    149,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Adds the Locked Out label cell and then its value cell to the row; the call order sets
        /// the column order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control15(System.Web.UI.HtmlControls.HtmlTableCellCollection __ctrl) {

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl1;
            __ctrl1 = __BuildControl__control16();

            __ctrl.Add(__ctrl1);

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl2;
            __ctrl2 = __BuildControl__control18();

            __ctrl.Add(__ctrl2);
        }

        /// <summary>
        /// Builds the Locked Out row as an HtmlTableRow so binding can hide it, with cells filled
        /// before its handler is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableRow __BuildControl__control14() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.HtmlControls.HtmlTableRow)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTableRow))));
            }
            else {
                __ctrl = 
                new System.Web.UI.HtmlControls.HtmlTableRow();
            }
            this.__BuildControl__control15(__ctrl.Cells);

            __ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control14);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1636,
                    324,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Hides the Locked Out row when IsUserAccess is true, matching the Enabled and
        /// Administrator Access rows.
        /// </summary>
        public void __DataBinding__control14(object sender, System.EventArgs e) {
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl = ((System.Web.UI.HtmlControls.HtmlTableRow)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Visible = !this.IsUserAccess;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control21() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n        ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1960,
                    10,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Label text for the Administrator Access row's first cell.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control25() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                <span class=\"inputname\">Administrator Access</span>\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2038,
                    83,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Administrator Access label cell: a new td holding the label literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control24() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control25();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2034,
                    92,
                    false});
            return __ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control27() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2144,
                    18,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Administrator Access checkbox and stores it in IsAdminChkBox, applying the
        /// skin before setting its ID and hooking binding.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.CheckBox __BuildControlIsAdminChkBox() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.CheckBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.CheckBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.CheckBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.CheckBox();
            }
            this.IsAdminChkBox = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "IsAdminChkBox";
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingIsAdminChkBox);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2162,
                    103,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Reads IsAdmin straight from MembershipUser, without the
        /// System.Web.Security.MembershipUser cast the other handlers use, so IsAdmin is a member
        /// of the property's own type; the cast elsewhere only reaches the standard members such as
        /// UserName and IsApproved.
        /// </summary>
        public void __DataBindingIsAdminChkBox(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.CheckBox __ctrl = ((System.Web.UI.WebControls.CheckBox)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Checked = this.MembershipUser.IsAdmin;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control28() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2265,
                    14,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Administrator Access value cell: whitespace, IsAdminChkBox, whitespace, in
        /// render order.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control26() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control27();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.CheckBox __ctrl2;
            __ctrl2 = this.__BuildControlIsAdminChkBox();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control28();

            __parser.AddParsedSubObject(__ctrl3);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2140,
                    144,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Adds the Administrator Access label cell and then its value cell to the row.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control23(System.Web.UI.HtmlControls.HtmlTableCellCollection __ctrl) {

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl1;
            __ctrl1 = __BuildControl__control24();

            __ctrl.Add(__ctrl1);

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl2;
            __ctrl2 = __BuildControl__control26();

            __ctrl.Add(__ctrl2);
        }

        /// <summary>
        /// Builds the Administrator Access row as an HtmlTableRow with its cells filled before its
        /// visibility handler is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableRow __BuildControl__control22() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.HtmlControls.HtmlTableRow)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTableRow))));
            }
            else {
                __ctrl = 
                new System.Web.UI.HtmlControls.HtmlTableRow();
            }
            this.__BuildControl__control23(__ctrl.Cells);

            __ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control22);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    1970,
                    329,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Hides the Administrator Access row when IsUserAccess is true, the same rule as the two
        /// rows above it.
        /// </summary>
        public void __DataBinding__control22(object sender, System.EventArgs e) {
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl = ((System.Web.UI.HtmlControls.HtmlTableRow)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Visible = !this.IsUserAccess;
        }

        /// <summary>
        /// Opens the Language row as plain literal markup, so unlike the three rows before it this
        /// row renders regardless of IsUserAccess.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control29() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname\">Language</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2299,
                    144,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// The only list entry: display text English with value ENG. With a single item, index 0
        /// selects it and -1 means no selection.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.ListItem __BuildControl__control31() {
            System.Web.UI.WebControls.ListItem __ctrl = new System.Web.UI.WebControls.ListItem();

            __ctrl.Text = "English";
            __ctrl.Value = "ENG";
            return __ctrl;
        }
        
        /// <summary>
        /// Fills the drop-down's Items collection with the single English entry.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control30(System.Web.UI.WebControls.ListItemCollection __ctrl) {

            System.Web.UI.WebControls.ListItem __ctrl1;
            __ctrl1 = __BuildControl__control31();

            __ctrl.Add(__ctrl1);
        }

        /// <summary>
        /// Creates LanguageDD and stores it in the inherited field; its items are added before the
        /// binding handler is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.DropDownList __BuildControlLanguageDD() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.DropDownList __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.DropDownList)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.DropDownList))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.DropDownList();
            }
            this.LanguageDD = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "LanguageDD";

            // Items have to exist before binding, because the handler picks the selection by
            // index; with an empty list there would be nothing for SelectedIndex to select.
            this.__BuildControl__control30(__ctrl.Items);

            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingLanguageDD);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2443,
                    202,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Selects the entry at the index GetLanguageValue returns for the binding container.
        /// Because the list holds one item, a result of 0 selects English, -1 clears the selection
        /// and any other value falls outside the list.
        /// </summary>
        public void __DataBindingLanguageDD(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.DropDownList __ctrl = ((System.Web.UI.WebControls.DropDownList)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            // For a control added directly to this user control, BindingContainer is this user
            // control itself, so that is what GetLanguageValue receives.
            __ctrl.SelectedIndex = this.GetLanguageValue(__container);
        }

        /// <summary>
        /// Closes the Language cell and row before the Current Password row.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control32() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2645,
                    44,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Label text for the Current Password row's first cell.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control36() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                <span class=\"inputname\">Current Password</span>\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2756,
                    79,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Current Password label cell: a new td holding the label literal.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control35() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control36();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2752,
                    88,
                    false});
            return __ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control38() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2858,
                    18,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Current Password box and stores it in CurrentPassword; its ID is the name
        /// the validator below refers to.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlCurrentPassword() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.CurrentPassword = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "CurrentPassword";
            __ctrl.CssClass = "textfield medium pwdField";
            // Password mode renders an input of type password, and the text box does not write its
            // Text back into the page, so after any postback the box is empty and the password
            // must be typed again.
            __ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.Password;
            __ctrl.MaxLength = 60;
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2876,
                    156,
                    false});
            return __ctrl;
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control39() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3032,
                    18,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// A lone asterisk that becomes the validator's inner content; it is what appears beside
        /// the box when the field fails, while ErrorMessage is kept for a validation summary.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control40() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("*");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3319,
                    1,
                    true});
            return __ctrl;
        }
        
        /// <summary>
        /// Creates the required-field validator for the current password and stores it in
        /// CurrentPasswordValidator.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.RequiredFieldValidator __BuildControlCurrentPasswordValidator() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.RequiredFieldValidator __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.RequiredFieldValidator)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.RequiredFieldValidator))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.RequiredFieldValidator();
            }
            this.CurrentPasswordValidator = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);

            __ctrl.ID = "CurrentPasswordValidator";
            // Built disabled: a disabled validator checks nothing on the client or the server, so
            // the ChangePassword group passes over it until its Enabled is set to true.
            __ctrl.Enabled = false;
            // ControlToValidate must match the ID given to CurrentPassword, and both sit in the
            // same naming container, which is how the validator finds the box; renaming either one
            // breaks that link and the validator throws HttpException when it cannot find its
            // control.
            __ctrl.ControlToValidate = "CurrentPassword";
            __ctrl.ErrorMessage = "Password is required.";
            __ctrl.ToolTip = "Password is required.";
            // Shares the ChangePassword group with SaveButton, so a click on Save checks this
            // validator and not validators in other groups.
            __ctrl.ValidationGroup = "ChangePassword";

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control40();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3050,
                    299,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Whitespace that closes the Current Password value cell after the validator.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control41() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3349,
                    14,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Builds the Current Password value cell: whitespace, the password box, whitespace, the
        /// validator, whitespace. The validator is added after the box so its asterisk renders next
        /// to it.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableCell __BuildControl__control37() {
            System.Web.UI.HtmlControls.HtmlTableCell __ctrl = new System.Web.UI.HtmlControls.HtmlTableCell("td");

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control38();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.TextBox __ctrl2;
            __ctrl2 = this.__BuildControlCurrentPassword();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control39();

            __parser.AddParsedSubObject(__ctrl3);

            System.Web.UI.WebControls.RequiredFieldValidator __ctrl4;
            __ctrl4 = this.__BuildControlCurrentPasswordValidator();

            __parser.AddParsedSubObject(__ctrl4);

            System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = __BuildControl__control41();

            __parser.AddParsedSubObject(__ctrl5);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2854,
                    514,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Adds the Current Password label cell and then its value cell to the row.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control34(System.Web.UI.HtmlControls.HtmlTableCellCollection __ctrl) {

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl1;
            __ctrl1 = __BuildControl__control35();

            __ctrl.Add(__ctrl1);

            System.Web.UI.HtmlControls.HtmlTableCell __ctrl2;
            __ctrl2 = __BuildControl__control37();

            __ctrl.Add(__ctrl2);
        }

        /// <summary>
        /// Builds the Current Password row as an HtmlTableRow so binding can show it, with cells
        /// filled before its handler is attached.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.HtmlControls.HtmlTableRow __BuildControl__control33() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.HtmlControls.HtmlTableRow)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.HtmlControls.HtmlTableRow))));
            }
            else {
                __ctrl = 
                new System.Web.UI.HtmlControls.HtmlTableRow();
            }
            this.__BuildControl__control34(__ctrl.Cells);

            __ctrl.DataBinding += new System.EventHandler(this.__DataBinding__control33);
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    2689,
                    694,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Shows the Current Password row only when IsUserAccess is true, the opposite of the
        /// Enabled, Locked Out and Administrator Access rows.
        /// </summary>
        public void __DataBinding__control33(object sender, System.EventArgs e) {
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl = ((System.Web.UI.HtmlControls.HtmlTableRow)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Visible = this.IsUserAccess;
        }

        /// <summary>
        /// Opens the New Password row as plain markup, so it and the Confirm Password row render
        /// for every value of IsUserAccess.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control42() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname\">New Password</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3383,
                    148,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the New Password box in password mode with a 60-character limit and stores it in
        /// NewPassword; like the current-password box it comes back empty after a postback.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlNewPassword() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.NewPassword = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "NewPassword";
            __ctrl.CssClass = "textfield medium pwdField";
            __ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.Password;
            __ctrl.MaxLength = 60;
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3531,
                    152,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Closes the New Password row and opens the Confirm Password row up to its input cell.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control43() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n        <tr>\r\n            <td>\r\n                <span class=\"inputname\">Confirm Password</span>\r\n            </td>\r\n            <td>\r\n                ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3683,
                    186,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Confirm Password box with the same class, password mode and 60-character
        /// limit as NewPassword, and stores it in ConfirmNewPassword.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.TextBox __BuildControlConfirmNewPassword() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.TextBox __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.TextBox)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.TextBox))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.TextBox();
            }
            this.ConfirmNewPassword = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "ConfirmNewPassword";
            __ctrl.CssClass = "textfield medium pwdField";
            __ctrl.TextMode = System.Web.UI.WebControls.TextBoxMode.Password;
            __ctrl.MaxLength = 60;
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    3869,
                    159,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Closes the last cell and row, the table and the fieldtable div, so the panel and button
        /// group that follow sit outside the table.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control44() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n            </td>\r\n        </tr>\r\n    </table>\r\n</div>\r\n");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4028,
                    58,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Opening markup of the error area inside ExceptionPanel's template, starting the red span
        /// that wraps FailureText. TemplateControl is set to this user control because the template
        /// contents are created later, when the panel instantiates its template, and need this
        /// control as their template owner.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control46() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n        <div>\r\n            <tr>\r\n                <span style=\"color: Red\">\r\n                    ");

            __ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4181,
                    98,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Literal that shows failure messages and stores it in FailureText. It is
        /// built inside the panel's template, so the field stays null until the panel has created
        /// its contents.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Literal __BuildControlFailureText() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Literal __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.Literal)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Literal))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.Literal();
            }
            this.FailureText = __ctrl;

            __ctrl.TemplateControl = this;
            __ctrl.ID = "FailureText";
            // With view state off, a message set during one request is not restored on the next
            // postback, so the text shows only in the response in which it was assigned.
            __ctrl.EnableViewState = false;

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4279,
                    83,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Closes the red span and the surrounding markup of the error area; it also gets this user
        /// control as its template owner.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control47() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("</span>\r\n            </tr>\r\n        </div>\r\n    ");

            __ctrl.TemplateControl = this;
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4362,
                    48,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Template body for ExceptionPanel. It receives the panel's content container and adds the
        /// opening markup, FailureText and the closing markup in that order; it runs when the
        /// template is instantiated, not during __BuildControlTree.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControl__control45(System.Web.UI.Control __ctrl) {

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control46();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.Literal __ctrl2;
            __ctrl2 = this.__BuildControlFailureText();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control47();

            __parser.AddParsedSubObject(__ctrl3);
        }

        /// <summary>
        /// Creates the UpdatePanel that holds the error area and stores it in ExceptionPanel.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.UpdatePanel __BuildControlExceptionPanel() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.UpdatePanel __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.UpdatePanel)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.UpdatePanel))));
            }
            else {
                __ctrl = 
                new System.Web.UI.UpdatePanel();
            }
            this.ExceptionPanel = __ctrl;
            // The content is given as a CompiledTemplateBuilder wrapping
            // __BuildControl__control45, so the panel builds its children itself into its own
            // content container.
            __ctrl.ContentTemplate = new System.Web.UI.CompiledTemplateBuilder(
                this.__BuildControl__control45
            );

            // Always mode makes the panel re-render on every asynchronous postback, so a new
            // FailureText value reaches the browser even when the postback came from a control
            // outside the panel.
            __ctrl.UpdateMode = System.Web.UI.UpdatePanelUpdateMode.Always;
            __ctrl.ID = "ExceptionPanel";
            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4086,
                    362,
                    false});
            return __ctrl;
        }

        /// <summary>
        /// Opens the button group container below the form, with its left-hand button group holding
        /// SaveButton.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control48() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n<div class=\"groupbottombtn\">\r\n    <div class=\"leftbuttongrp\">\r\n\r\n        ");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4448,
                    75,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Creates the Save button and stores it in SaveButton, setting its text, validation group,
        /// class and Click handler.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.WebControls.Button __BuildControlSaveButton() {
            System.IServiceProvider services = System.Web.HttpRuntime.WebObjectActivator;
            System.Web.UI.WebControls.Button __ctrl;
            if (services != null) {
                __ctrl = 
                ((System.Web.UI.WebControls.Button)(System.Web.HttpRuntime.WebObjectActivator.GetService(typeof(System.Web.UI.WebControls.Button))));
            }
            else {
                __ctrl = 
                new System.Web.UI.WebControls.Button();
            }
            this.SaveButton = __ctrl;
            __ctrl.ApplyStyleSheetSkin(this.Page);
            __ctrl.ID = "SaveButton";
            __ctrl.Text = "Save";
            __ctrl.ValidationGroup = "ChangePassword";
            __ctrl.CssClass = "button  save";
            // Together with ValidationGroup, a click runs only the ChangePassword validators. A
            // failing enabled validator stops the postback where client script runs; on the server
            // Click is still raised, so Page.IsValid is what tells the handler the outcome.
            __ctrl.CausesValidation = true;
            __ctrl.DataBinding += new System.EventHandler(this.__DataBindingSaveButton);
            // Removing the handler before adding it leaves at most one CommandSave_Click
            // subscription on this button instance, so a click never runs the handler twice even
            // if the same instance is configured again.
            __ctrl.Click -= new System.EventHandler(this.CommandSave_Click);
            __ctrl.Click += new System.EventHandler(this.CommandSave_Click);

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4523,
                    222,
                    false});
            return __ctrl;
        }
        
        /// <summary>
        /// Shows Save only when IsUserAccess is true, like the Current Password row; a hidden
        /// button renders nothing and so cannot raise Click.
        /// </summary>
        public void __DataBindingSaveButton(object sender, System.EventArgs e) {
            System.Web.UI.WebControls.Button __ctrl = ((System.Web.UI.WebControls.Button)(sender));
            System.Web.UI.Control __container = __ctrl.BindingContainer;

            __ctrl.Visible = this.IsUserAccess;
        }

        /// <summary>
        /// Closes the left button group and the bottom button container, ending the markup.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private System.Web.UI.LiteralControl __BuildControl__control49() {
            System.Web.UI.LiteralControl __ctrl;

            __ctrl = new System.Web.UI.LiteralControl("\r\n    </div>\r\n</div>\r\n");

            __PageInspector_SetTraceData(new object[] {
                    __ctrl,
                    "~/MemberPages/UserConfig.ascx",
                    4745,
                    22,
                    true});
            return __ctrl;
        }

        /// <summary>
        /// Looks up a static helper method by name on the tracing type and returns null when the
        /// type is not available, which turns every trace call into a no-op.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_LoadHelper(string helperName) {
            // throwOnError is false, so a missing assembly or type yields null instead of an
            // exception, and the lookup never stops the control from loading.
            System.Type helpers = System.Type.GetType("Microsoft.WebTools.BrowserLink.Runtime.WebForms.TraceHelpers, Microsoft.WebTools.BrowserLink.Tracing, Version=17.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", false);
            if ((helpers != null)) {
                return helpers.GetMethod(helperName);
            }
            return null;
        }

        /// <summary>
        /// Invokes the helper with the array as its argument list; a null target is used because
        /// the helper is static. When the method was not found nothing is called.
        /// </summary>
        private void __PageInspector_SetTraceData(object[] parameters) {
            if ((__PageInspector_SetTraceDataMethod != null)) {
                __PageInspector_SetTraceDataMethod.Invoke(null, parameters);
            }
        }
        
        /// <summary>
        /// Resolved once, when the type is initialized, and shared by every instance for the life
        /// of the application domain, so the lookup by name is not repeated per request.
        /// </summary>
        private static System.Reflection.MethodInfo __PageInspector_SetTraceDataMethod = __PageInspector_LoadHelper("SetTraceData");

        /// <summary>
        /// Static flag set true by the first constructor call and left true for the life of the
        /// application domain.
        /// </summary>
        private static bool __initialized;

        /// <summary>
        /// Records the app-relative path of the markup, which the control uses to resolve relative
        /// URLs; the control tree is not built here but in FrameworkInitialize.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        public memberpages_userconfig_ascx() {
            this.AppRelativeVirtualPath = "~/MemberPages/UserConfig.ascx";
            if ((ASP.memberpages_userconfig_ascx.__initialized == false)) {
                ASP.memberpages_userconfig_ascx.__initialized = true;
            }
        }

        /// <summary>
        /// Adds the top-level children in markup order. Each literal opens or closes the HTML
        /// around the server control that follows it, so the sequence must stay intact for the
        /// table, the error area and the button group to render well formed.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        private void __BuildControlTree(memberpages_userconfig_ascx __ctrl) {

            System.Web.UI.LiteralControl __ctrl1;
            __ctrl1 = __BuildControl__control2();

            System.Web.UI.IParserAccessor __parser = ((System.Web.UI.IParserAccessor)(__ctrl));
            __parser.AddParsedSubObject(__ctrl1);

            System.Web.UI.WebControls.TextBox __ctrl2;
            __ctrl2 = this.__BuildControlUserIdTB();

            __parser.AddParsedSubObject(__ctrl2);

            System.Web.UI.LiteralControl __ctrl3;
            __ctrl3 = __BuildControl__control3();

            __parser.AddParsedSubObject(__ctrl3);

            System.Web.UI.WebControls.TextBox __ctrl4;
            __ctrl4 = this.__BuildControlUserNameTB();

            __parser.AddParsedSubObject(__ctrl4);

            System.Web.UI.LiteralControl __ctrl5;
            __ctrl5 = __BuildControl__control4();

            __parser.AddParsedSubObject(__ctrl5);

            System.Web.UI.WebControls.TextBox __ctrl6;
            __ctrl6 = this.__BuildControlEmailAddressTB();

            __parser.AddParsedSubObject(__ctrl6);

            System.Web.UI.LiteralControl __ctrl7;
            __ctrl7 = __BuildControl__control5();

            __parser.AddParsedSubObject(__ctrl7);

            // The three HtmlTableRow children sit between literals that end one row and begin the
            // next, so hiding any of them drops a whole row without leaving stray cell markup.
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl8;
            __ctrl8 = __BuildControl__control6();

            __parser.AddParsedSubObject(__ctrl8);

            System.Web.UI.LiteralControl __ctrl9;
            __ctrl9 = __BuildControl__control13();

            __parser.AddParsedSubObject(__ctrl9);

            System.Web.UI.HtmlControls.HtmlTableRow __ctrl12;
            __ctrl12 = __BuildControl__control14();

            __parser.AddParsedSubObject(__ctrl12);

            System.Web.UI.LiteralControl __ctrl13;
            __ctrl13 = __BuildControl__control21();

            __parser.AddParsedSubObject(__ctrl13);

            System.Web.UI.HtmlControls.HtmlTableRow __ctrl16;
            __ctrl16 = __BuildControl__control22();

            __parser.AddParsedSubObject(__ctrl16);

            System.Web.UI.LiteralControl __ctrl17;
            __ctrl17 = __BuildControl__control29();

            __parser.AddParsedSubObject(__ctrl17);

            // The drop-down goes into the open cell left by the Language row literal just before
            // it.
            System.Web.UI.WebControls.DropDownList __ctrl18;
            __ctrl18 = this.__BuildControlLanguageDD();

            __parser.AddParsedSubObject(__ctrl18);

            System.Web.UI.LiteralControl __ctrl19;
            __ctrl19 = __BuildControl__control32();

            __parser.AddParsedSubObject(__ctrl19);

            // The Current Password row follows the closed Language row, so its visibility switch
            // affects only its own row.
            System.Web.UI.HtmlControls.HtmlTableRow __ctrl20;
            __ctrl20 = __BuildControl__control33();

            __parser.AddParsedSubObject(__ctrl20);

            System.Web.UI.LiteralControl __ctrl21;
            __ctrl21 = __BuildControl__control42();

            __parser.AddParsedSubObject(__ctrl21);

            System.Web.UI.WebControls.TextBox __ctrl22;
            __ctrl22 = this.__BuildControlNewPassword();

            __parser.AddParsedSubObject(__ctrl22);

            System.Web.UI.LiteralControl __ctrl23;
            __ctrl23 = __BuildControl__control43();

            __parser.AddParsedSubObject(__ctrl23);

            System.Web.UI.WebControls.TextBox __ctrl24;
            __ctrl24 = this.__BuildControlConfirmNewPassword();

            __parser.AddParsedSubObject(__ctrl24);

            System.Web.UI.LiteralControl __ctrl25;
            __ctrl25 = __BuildControl__control44();

            __parser.AddParsedSubObject(__ctrl25);

            // The UpdatePanel is added after the table has been closed; its own children are built
            // later from its template.
            System.Web.UI.UpdatePanel __ctrl26;
            __ctrl26 = this.__BuildControlExceptionPanel();

            __parser.AddParsedSubObject(__ctrl26);

            System.Web.UI.LiteralControl __ctrl32;
            __ctrl32 = __BuildControl__control48();

            __parser.AddParsedSubObject(__ctrl32);

            System.Web.UI.WebControls.Button __ctrl33;
            __ctrl33 = this.__BuildControlSaveButton();

            __parser.AddParsedSubObject(__ctrl33);

            System.Web.UI.LiteralControl __ctrl34;
            __ctrl34 = __BuildControl__control49();

            __parser.AddParsedSubObject(__ctrl34);
        }
        
        /// <summary>
        /// Runs the base initialization first and then builds the tree, so the control fields are
        /// set before this control's Init and Load run; FailureText is the exception, being filled
        /// only when the panel instantiates its template.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void FrameworkInitialize() {
            base.FrameworkInitialize();
            this.__BuildControlTree(this);
        }
    }
}

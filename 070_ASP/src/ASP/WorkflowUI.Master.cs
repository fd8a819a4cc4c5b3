/*
 * Builds the whole control tree of the workflow master page in code: the XHTML head with scripts
 * and stylesheets, and a body holding a scan-controls placeholder and a form with a script
 * manager, a tab strip, a waiting popup, preferences and logout buttons, and the content area
 * filled from a content page's template. FrameworkInitialize drives it, first pointing the page at
 * a string resource read once and shared across instances, then calling BuildControlTree, which
 * calls the Build helpers in document order. Each helper stores its new control in an inherited
 * field so code elsewhere in the class can reach it.
 */
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Tools;
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace ASP
{
    public class workflow_workflowui_master : Pelrobex.IManWebUI.Workflow.WorkflowUI
    {
        private ITemplate mainContentTemplate;
        /// <summary>
        /// Static, so the string resource is read on the first construction only and reused by
        /// every later instance.
        /// </summary>
        private static bool initialized;
        private static object stringResource;

        public workflow_workflowui_master()
        {
            AppRelativeVirtualPath = "~/Workflow/WorkflowUI.Master";
            if (!initialized)
            {
                stringResource = ReadStringResource();
                initialized = true;
            }
            // Registers the one placeholder name that content pages may fill; the template lookup
            // in BuildMainContentPlaceHolder depends on it.
            ContentPlaceHolders.Add("maincontentplaceholder");
        }

        #region Properties

        /// <summary>
        /// The direct cast throws InvalidCastException if the context's profile is not a
        /// ProfileCommon.
        /// </summary>
        protected ProfileCommon Profile
        {
            get { return (ProfileCommon) Context.Profile; }
        } 

        /// <summary>
        /// The direct cast throws InvalidCastException if the running application object is not a
        /// global_asax.
        /// </summary>
        protected global_asax ApplicationInstance
        {
            get
            {
                return (global_asax) Context.ApplicationInstance;
            }
        }

        /// <summary>
        /// Holds the content page's template for the main area; BuildMainContentPlaceHolder
        /// overwrites it from ContentTemplates when that collection exists.
        /// </summary>
        [TemplateContainer(typeof(Pelrobex.IManWebUI.Workflow.WorkflowUI))]
        [TemplateInstance(TemplateInstance.Single)]
        public virtual ITemplate Template_MainContentPlaceHolder
        {
            get { return mainContentTemplate; }
            set { mainContentTemplate = value; }
        }

        #endregion

        #region Head

        /// <summary>
        /// Returns a link element with rel and type set for CSS, pointing at the given href.
        /// </summary>
        private static HtmlLink BuildStylesheetLink(string href)
        {
            HtmlLink link = new HtmlLink();
            link.Attributes["rel"] = "stylesheet";
            link.Attributes["type"] = "text/css";
            link.Href = href;
            return link;
        }

        /// <summary>
        /// The HtmlHead is created with the tag name head, and its children are added in the order
        /// they render.
        /// </summary>
        private HtmlHead BuildHead()
        {
            HtmlHead head = new HtmlHead("head");
            IParserAccessor parser = head;
            // An empty title element is added so the page's Title property has an element to write
            // into.
            parser.AddParsedSubObject(new HtmlTitle());
            // jQuery is loaded here in the head, ahead of every ScriptManager script; the script
            // list's own jQuery, first in that list, replaces it before jquery-migrate and jqGrid
            // extend it.
            parser.AddParsedSubObject(new LiteralControl("\r\n\r\n    <script src=\"../jscript/jquery-1.10.2.min.js\" type=\"text/javascript\"> </script>\r\n\r\n    "));
            // Stylesheets render in this order, so on equal specificity the later sheets win, and
            // reset.css, loaded fifth, overrides matching rules from the four before it.
            parser.AddParsedSubObject(BuildStylesheetLink("../css/IntManWebSite.css"));
            parser.AddParsedSubObject(BuildStylesheetLink("../Controls/Embedded/aristo.css"));
            parser.AddParsedSubObject(BuildStylesheetLink("../Workflow/jquery.contextMenu.css"));
            parser.AddParsedSubObject(BuildStylesheetLink("../Workflow/workflow.css"));
            parser.AddParsedSubObject(BuildStylesheetLink("../css/reset.css"));

            // Built by hand instead of through BuildStylesheetLink because this link also needs
            // media set to screen.
            HtmlLink gridLink = new HtmlLink();
            gridLink.Attributes["rel"] = "stylesheet";
            gridLink.Attributes["type"] = "text/css";
            gridLink.Attributes["media"] = "screen";
            gridLink.Href = "../css/ui.jqgrid.css";
            parser.AddParsedSubObject(gridLink);

            // The full height on html and body lets percentage heights inside the page resolve
            // against the window.
            parser.AddParsedSubObject(new LiteralControl("\r\n    <style type=\"text/css\">\r\n        html, body\r\n        {\r\n            height: 100%;\r\n        }\r\n    </style>\r\n"));
            return head;
        }

        #endregion

        #region Body

        /// <summary>
        /// Lies outside the form, directly in the body, ahead of it.
        /// </summary>
        private PlaceHolder BuildScanControlsPlaceHolder()
        {
            PlaceHolder placeHolder = new PlaceHolder();
            ScanControlsPlaceHolder = placeHolder;
            placeHolder.ID = "ScanControlsPlaceHolder";
            return placeHolder;
        }

        /// <summary>
        /// Order matters: the ScriptManager renders these references in list order, so jQuery comes
        /// first, jquery-migrate and the grid locale come before jqGrid, and the page scripts
        /// follow.
        /// </summary>
        private static readonly string[] ScriptPaths =
        {
            "~/Controls/Embedded/jquery-2.2.4.min.js",
            "~/jscript/jquery-migrate-1.2.1.min.js",
            "~/jscript/grid.locale-en.js",
            "~/jscript/jquery.jqGrid.min.js",
            "~/jscript/commonfunctions.js",
            "~/ExternProcedures.js",
            "~/jscript/Encoder.js",
            "~/Workflow/js/WorkflowJSONService.js",
            "~/Controls/Embedded/jquery.validate.js",
            "~/Workflow/js/pelrobex.resources.js",
            "~/jscript/AsynchronousSessionAuditor.js"
        };

        /// <summary>
        /// EnablePageMethods lets client script call the page's static page methods.
        /// </summary>
        private ScriptManager BuildPageScriptManager()
        {
            ScriptManager scriptManager = new ScriptManager();
            PageScriptManager = scriptManager;
            scriptManager.ID = "PageScriptManager";
            scriptManager.EnablePageMethods = true;
            // Puts the script references ahead of the form's markup, so the scripts are loaded
            // before the tab strip and buttons render.
            scriptManager.LoadScriptsBeforeUI = true;
            scriptManager.ScriptMode = ScriptMode.Release;
            foreach (string path in ScriptPaths)
            {
                ScriptReference reference = new ScriptReference();
                reference.Path = path;
                scriptManager.Scripts.Add(reference);
            }
            return scriptManager;
        }

        /// <summary>
        /// With a null navigateUrl the item keeps no link, which the Flow tab uses.
        /// </summary>
        private static TabStripItem BuildTabItem(string id, string text, string navigateUrl)
        {
            TabStripItem item = new TabStripItem();
            item.Text = text;
            item.ID = id;
            if (navigateUrl != null)
            {
                item.NavigateUrl = navigateUrl;
            }
            return item;
        }

        private TabStrip BuildPageOptionsTabStrip()
        {
            TabStrip tabStrip = new TabStrip();
            PageOptionsTabStrip = tabStrip;
            // The stylesheet-theme skin is applied before the properties below, so each explicit
            // setting overrides the skin's value for it.
            tabStrip.ApplyStyleSheetSkin(Page);
            tabStrip.ID = "PageOptionsTabStrip";
            tabStrip.Height = Unit.Pixel(45);
            tabStrip.EnableViewState = true;
            tabStrip.ControlRootCSSClass = "tabRoot";
            // Links the tab strip to the multipage with ID ContentMultiPage.
            tabStrip.MultiPageID = "ContentMultiPage";
            tabStrip.CustomCSS = "css/IntManWebSite.css";

            DesignTabItem = BuildTabItem("DesignTabItem", "Design", "../Design/DesignPage.aspx");
            tabStrip.Items.Add(DesignTabItem);
            ScheduleTabItem = BuildTabItem("ScheduleTabItem", "Scheduling", "../Schedule/SchedulePage.aspx");
            tabStrip.Items.Add(ScheduleTabItem);
            SetupTabItem = BuildTabItem("SetupTabItem", "Setup", "../Setup/SetupPage.aspx");
            tabStrip.Items.Add(SetupTabItem);
            // Flow has no URL and is marked selected, showing it as the current tab; the other
            // three link to their own pages.
            WorkflowTabItem = BuildTabItem("WorkflowTabItem", "Flow", null);
            WorkflowTabItem.Selected = true;
            tabStrip.Items.Add(WorkflowTabItem);
            return tabStrip;
        }

        private WaitingPopup BuildPopUp()
        {
            WaitingPopup popup = new WaitingPopup();
            PopUp = popup;
            popup.ApplyStyleSheetSkin(Page);
            popup.ID = "PopUp";
            popup.ClientObjectId = "Popup";
            popup.AutoFormat = "Circles";
            // The element disabled while the popup shows is WaitingControlPanel, the panel that
            // BuildWaitingControlPanel wraps around this popup.
            popup.DisableOnShowElementID = "WaitingControlPanel";
            // Runs the client function ConfigureWaitingPopup with the popup as its argument before
            // the popup appears.
            popup.OnBeforePopup = "ConfigureWaitingPopup(this)";
            popup.Alignment = PopupAlignType.Center;
            popup.Height = Unit.Pixel(53);
            popup.Width = Unit.Pixel(54);
            IParserAccessor parser = popup;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            return popup;
        }

        /// <summary>
        /// The panel holds the waiting popup, with whitespace literals on each side for layout in
        /// the rendered markup.
        /// </summary>
        private Panel BuildWaitingControlPanel()
        {
            Panel panel = new Panel();
            WaitingControlPanel = panel;
            panel.ApplyStyleSheetSkin(Page);
            panel.ID = "WaitingControlPanel";
            panel.CssClass = "popuppos";
            IParserAccessor parser = panel;
            parser.AddParsedSubObject(new LiteralControl("\r\n                        "));
            parser.AddParsedSubObject(BuildPopUp());
            parser.AddParsedSubObject(new LiteralControl("\r\n                    "));
            return panel;
        }

        private ImageButton BuildPreferencesImage()
        {
            ImageButton button = new ImageButton();
            PreferencesImage = button;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "PreferencesImage";
            button.ImageUrl = "~/images/user.png";
            button.AlternateText = "Preferences";
            button.CssClass = "userbutton";
            // Removing the handler before adding it keeps exactly one Preferences_OnClick
            // subscription on the button.
            button.Click -= Preferences_OnClick;
            button.Click += Preferences_OnClick;
            return button;
        }

        private ImageButton BuildLogoutImage()
        {
            ImageButton button = new ImageButton();
            LogoutImage = button;
            button.ApplyStyleSheetSkin(Page);
            button.ID = "LogoutImage";
            button.ImageUrl = "~/images/logout.png";
            button.AlternateText = "Logout";
            button.CssClass = "userbutton";
            // Same pattern as the preferences button: one Logout_OnClick subscription.
            button.Click -= Logout_OnClick;
            button.Click += Logout_OnClick;
            return button;
        }

        /// <summary>
        /// When a content page supplies a template under MainContentPlaceHolder, it is instantiated
        /// into this placeholder; without one, only a whitespace literal is added.
        /// </summary>
        private ContentPlaceHolder BuildMainContentPlaceHolder()
        {
            ContentPlaceHolder placeHolder = new ContentPlaceHolder();
            MainContentPlaceHolder = placeHolder;
            placeHolder.ID = "MainContentPlaceHolder";
            if (ContentTemplates != null)
            {
                mainContentTemplate = (ITemplate) ContentTemplates["MainContentPlaceHolder"];
            }
            if (mainContentTemplate != null)
            {
                mainContentTemplate.InstantiateIn(placeHolder);
            }
            else
            {
                IParserAccessor parser = placeHolder;
                parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            }
            return placeHolder;
        }

        /// <summary>
        /// Children are added in render order, so the literals and controls must stay interleaved
        /// as shown.
        /// </summary>
        private HtmlForm BuildForm()
        {
            HtmlForm form = new HtmlForm();
            form1 = form;
            form.ID = "form1";
            IParserAccessor parser = form;
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            parser.AddParsedSubObject(BuildPageScriptManager());
            // Emits a block of markup from the string resource set in FrameworkInitialize, so that
            // pointer must already be in place when the tree is built.
            parser.AddParsedSubObject(CreateResourceBasedLiteralControl(10775, 2633, true));
            parser.AddParsedSubObject(BuildPageOptionsTabStrip());
            // These literals close td, tr, table and div elements opened before the tab strip, so
            // any change to the resource block must stay matched with them.
            parser.AddParsedSubObject(new LiteralControl("\r\n                </td>\r\n                <td class=\"userconfarea\">\r\n                    "));
            parser.AddParsedSubObject(BuildWaitingControlPanel());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </td>\r\n                <td class=\"userconfarea\">\r\n                    "));
            parser.AddParsedSubObject(BuildPreferencesImage());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </td>\r\n                <td class=\"userconfarea\">\r\n                    "));
            parser.AddParsedSubObject(BuildLogoutImage());
            parser.AddParsedSubObject(new LiteralControl("\r\n                </td>\r\n            </tr>\r\n        </table>\r\n    </div>\r\n    "));
            parser.AddParsedSubObject(BuildMainContentPlaceHolder());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            return form;
        }

        /// <summary>
        /// Writes the DOCTYPE and html tag, then the head, body, scan-controls placeholder and
        /// form, and finally closes body and html.
        /// </summary>
        private void BuildControlTree(workflow_workflowui_master master)
        {
            IParserAccessor parser = master;
            parser.AddParsedSubObject(new LiteralControl("\r\n<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">\r\n<html xmlns=\"http://www.w3.org/1999/xhtml\">\r\n"));
            parser.AddParsedSubObject(BuildHead());
            parser.AddParsedSubObject(new LiteralControl("\r\n<body style=\"overflow:scroll\">\r\n    "));
            parser.AddParsedSubObject(BuildScanControlsPlaceHolder());
            parser.AddParsedSubObject(new LiteralControl("\r\n    "));
            parser.AddParsedSubObject(BuildForm());
            parser.AddParsedSubObject(new LiteralControl("\r\n</body>\r\n</html>\r\n"));
        }

        protected override void FrameworkInitialize()
        {
            base.FrameworkInitialize();
            // Must come before BuildControlTree, since the form's resource-based literal reads
            // through this pointer.
            SetStringResourcePointer(stringResource, 0);
            BuildControlTree(this);
        }

        #endregion
    }
}

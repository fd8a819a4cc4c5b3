/*
 * Renders the palette group bar and builds the script that creates its client object.
 * PaletteRenderer drives both page phases. PreRender registers the shared scripts, the palette
 * script and the auto-format style sheet through PaletteWebResourceManager, then asks
 * PaletteClientScriptManager to collect the host's settings and registers its construction code as
 * a startup script. Render adds a hidden field carrying the palettes' identifier and a style block
 * for the item states. PaletteWebResourceManager points script, image and CSS lookup at resource
 * roots in this assembly, and PaletteClientScriptManager maps each setting to one EParam slot
 * whose template turns it into a setter call on the client object.
 */
namespace Syncfusion.Web.UI.WebControls.Diagram
{
    #region Using declarations
    using System;
    using System.Drawing;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Syncfusion.Web.UI.HTML;
    using Syncfusion.Web.UI.WebControls.Shared.Common;
    #endregion

    /// <summary>
    /// Renderer of the palette group bar: registers the palette scripts and style sheet and the script that
    /// builds its client object, and adds the hidden field that posts the palettes' identifier back and the
    /// style rules of the item states.
    /// </summary>
    internal class PaletteRenderer : CommonRendererBase
    {
        #region Constants
        /// <summary>Script file with the client palette class.</summary>
        private const string c_sPaletteScriptLink = "PaletteGroupBar.js";
        #endregion

        #region Members
        /// <summary>
        /// Each of these four fields is assigned once in the constructor, and both contexts share
        /// the same resource manager.
        /// </summary>
        private PaletteClientScriptManager m_csmScriptManager = null;
        private PaletteWebResourceManager m_wrmResourceManager = null;
        private PreRenderingContext m_prcRenderingContext = null;
        private RenderingContext m_rcRenderingContext = null;
        #endregion

        #region Construction
        public PaletteRenderer(PaletteGroupBar pgbHostControl) : base(pgbHostControl)
        {
            // A non-empty ClientObjectId names the client object. Otherwise the name is "_sf" plus
            // the client id, so ClientID "Palette1" gives "_sfPalette1".
            string sClientObject = pgbHostControl.ClientObjectId != string.Empty ? pgbHostControl.ClientObjectId : "_sf" + pgbHostControl.ClientID;
            m_csmScriptManager = new PaletteClientScriptManager(pgbHostControl, sClientObject);
            m_wrmResourceManager = new PaletteWebResourceManager(pgbHostControl);
            m_rcRenderingContext = new RenderingContext(pgbHostControl.Page, m_wrmResourceManager);
            m_prcRenderingContext = new PreRenderingContext(pgbHostControl.Page, m_wrmResourceManager);
        }
        #endregion

        #region Properties
        public PaletteClientScriptManager ScriptManager
        {
            get { return m_csmScriptManager; }
        }

        public new PaletteGroupBar HostControl
        {
            get { return base.HostControl as PaletteGroupBar; }
        }

        public PreRenderingContext PreRenderingContext
        {
            get { return m_prcRenderingContext; }
        }

        public RenderingContext RenderingContext
        {
            get { return m_rcRenderingContext; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The order is required: resources are registered first, then SetupRenderingData fills the
        /// parameters, and only then is ControlConstructionCode read for the startup script.
        /// </summary>
        public override void PreRender(PreRenderingContext prcContext)
        {
            RegisterResources(prcContext);
            this.ScriptManager.SetupRenderingData(this.HostControl);
            prcContext.WebResources.RegisterStartupScript(this.HostControl,
                WebResourceManager.GenerateKeyUniqueID(this.HostControl.ClientID), this.ScriptManager.ControlConstructionCode);
        }

        /// <summary>
        /// Adds the hidden field holding the palettes' identifier and the style rules of the default,
        /// hover and selected item classes.
        /// </summary>
        public override void Render(RenderingContext rcContext)
        {
            PaletteGroupBar pgbHost = this.HostControl;
            rcContext.PushCurrentControl(pgbHost);

            HtmlInputHidden hfPalettesId = new HtmlInputHidden();
            // The field's id is the host ID plus a suffix taken from DiagramConstants. Its value
            // is PalettesID, which SetupRenderingData also passes to the client object.
            hfPalettesId.ID = pgbHost.ID + DiagramConstants.PaletteIdHiddenFieldIdSuffix;
            hfPalettesId.Value = pgbHost.PalettesID;
            pgbHost.Controls.Add(hfPalettesId);

            HtmlGenericControl hsStyles = new HtmlGenericControl("style");
            hsStyles.Attributes["type"] = "text/css";
            // The default class gets only the pointer cursor, because both of its colors are
            // Color.Empty. The hover and selected rules add background and text colors whenever
            // those properties are set.
            hsStyles.InnerHtml =
                ItemRule(pgbHost.ID + "_SelectionItemDefaultCSSClass", Color.Empty, Color.Empty) +
                ItemRule(pgbHost.ID + "_SelectionItemHoverCSSClass", pgbHost.SelectionItemColor, pgbHost.SelectionItemTextColor) +
                ItemRule(pgbHost.ID + "_SelectedItemCSSClass", pgbHost.SelectedItemColor, pgbHost.SelectedItemTextColor);
            // AddAt(0) places the style block before every child the host already has, including
            // the hidden field added just above.
            pgbHost.Controls.AddAt(0, hsStyles);

            rcContext.PopCurrentControl();
        }

        /// <summary>
        /// Builds one CSS rule and leaves out the declaration of any empty color. Example: class
        /// "P_SelectedItemCSSClass" with back Color.FromArgb(0,0,255) and an empty text color gives
        /// ".P_SelectedItemCSSClass {cursor: pointer; background-color: #0000FF;}" followed by a
        /// newline.
        /// </summary>
        private static string ItemRule(string sClass, Color back, Color text)
        {
            string sRule = "." + sClass + " {cursor: pointer;";
            if (!back.IsEmpty)
                sRule += " background-color: " + ColorTranslator.ToHtml(back) + ";";
            if (!text.IsEmpty)
                sRule += " color: " + ColorTranslator.ToHtml(text) + ";";
            return sRule + "}\n";
        }

        /// <summary>
        /// Registers the common script set, the palette script and the style sheet of the auto format
        /// when the context's resource manager is the palette's.
        /// </summary>
        internal void RegisterResources(PreRenderingContext prcContext)
        {
            // The 'as' cast means that a context whose resources are not a
            // PaletteWebResourceManager registers nothing.
            PaletteWebResourceManager wrmManager = prcContext.WebResources as PaletteWebResourceManager;
            if (wrmManager != null)
            {
                wrmManager.RegisterScriptSet();
                // The palette script is registered with Instance scope, the same scope under which
                // the constructor of PaletteWebResourceManager sets the resource roots.
                wrmManager.RegisterClientScriptResource(c_sPaletteScriptLink, EResourceScope.Instance);
                // The style sheet link comes from the host's auto-format implementation for the
                // currently selected AutoFormat.
                string sCssLink = this.HostControl.OwnAutoFormatImpl.GetAutoFormatCSSLink(this.HostControl.AutoFormat);
                // The delegate turns the link it is given into a link element with rel
                // "stylesheet" and type "text/css", whose href is that link.
                wrmManager.RegisterTypedClientResource((int)EResourceFileType.CSS, sCssLink, EResourceScope.Instance, delegate(string sLink)
                {
                    HtmlLink hlLink = new HtmlLink();
                    hlLink.Href = sLink;
                    hlLink.Attributes["rel"] = "stylesheet";
                    hlLink.Attributes["type"] = "text/css";
                    return hlLink;
                });
                // Flushes the script and style sheet registrations made above.
                wrmManager.FlushRegistrationData();
            }
        }
        #endregion
    }

    /// <summary>
    /// Resource manager of the palette group bar: its scripts, images and style sheets are resources of
    /// this assembly.
    /// </summary>
    internal class PaletteWebResourceManager : WebResourceManager
    {
        private const string c_sDefaultScriptResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.Scripts";
        private const string c_sDefaultImageResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.Images";
        private const string c_sDefaultCSSResourceRoot = "Syncfusion.Web.UI.WebControls.Diagram.CSS";

        public PaletteWebResourceManager(PaletteGroupBar palette) : base(palette)
        {
            // The resource assembly is identified by this manager's runtime type, and the roots
            // for scripts, images and CSS are all set under Instance scope.
            SetResourceAssemblyType(EResourceScope.Instance, GetType());
            SetResourceRoot(EResourceFileType.Script, EResourceScope.Instance, c_sDefaultScriptResourceRoot);
            SetResourceRoot(EResourceFileType.Image, EResourceScope.Instance, c_sDefaultImageResourceRoot);
            SetResourceRoot(EResourceFileType.CSS, EResourceScope.Instance, c_sDefaultCSSResourceRoot);
        }

        public void RegisterScriptSet()
        {
            // The default script resources are combined by bitwise OR with the construction and
            // callback scripts, and the whole set is registered at once.
            RegisterCommonScriptSet(DefaultScriptResources | EResourceScript.ConstructionJS | EResourceScript.CallbackJS);
        }
    }

    /// <summary>
    /// Builds the script that creates the palette group bar's client object with its settings.
    /// </summary>
    internal class PaletteClientScriptManager : CommonClientScriptManager
    {
        /// <summary>
        /// Each member is an index into c_asParamTemplates. Enable equals Min (0), and each
        /// following member takes the next index up to OnClientMouseOut (7), so Max (8) equals the
        /// template count. The member order must match the array order.
        /// </summary>
        public enum EParam
        {
            Min,
            Enable = Min,
            PalettesID,
            DraggingStyle,
            HTTPHandlerName,
            ExpandSingleGroup,
            OnClientNodeClick,
            OnClientMouseOver,
            OnClientMouseOut,
            Max
        }

        private const string c_sControlDefinition_ServerCtrlID = "ServerID";
        private const string c_sScriptObjectClass = "SF_PaletteGroupBar";

        /// <summary>
        /// Each template has two placeholders: {0} takes the receiver of the setter call and {1}
        /// takes the value. Identifiers and handler names are wrapped in single quotes, while
        /// booleans and the dragging style number are written bare.
        /// </summary>
        private static readonly string[] c_asParamTemplates =
        {
            "{0}.SetEnable({1});\n",
            "{0}.SetPalettesID('{1}');\n",
            "{0}.SetDraggingStyle({1});\n",
            "{0}.SetHTTPHandlerName('{1}');\n",
            "{0}.SetExpandSingleGroup({1});\n",
            "{0}.SetOnClientNodeClick('{1}');\n",
            "{0}.SetOnClientMouseOver('{1}');\n",
            "{0}.SetOnClientMouseOut('{1}');\n"
        };

        public PaletteClientScriptManager(Control ctrlHost, string sScriptObj) : base(ctrlHost, sScriptObj)
        {
            // Set in the constructor. BuildControlDefinitionCode is the override that adds to this
            // definition code.
            CreateDefinitionCode = true;
        }

        /// <summary>After a short callback nothing but the view state changes on the client.</summary>
        public string ControlUpdateDataScript
        {
            // Always returns the empty string, so a short callback sends no update script.
            get { return string.Empty; }
        }

        public override string GetScriptObjectClass()
        {
            return c_sScriptObjectClass;
        }

        protected override string BuildControlDefinitionCode()
        {
            // Adds the ServerID entry before the base class builds the definition. Its value is
            // the control id in double quotes, for example "\"PaletteGroupBar1\"".
            AddAncillaryDefinitionParam(c_sControlDefinition_ServerCtrlID, String.Format("\"{0}\"", GetControlID(false)));
            return base.BuildControlDefinitionCode();
        }

        protected override string GetConstructionParamTempale(int nParamKey)
        {
            // There is no range check, so nParamKey must be between 0 and 7; Max or any larger key
            // throws IndexOutOfRangeException.
            return c_asParamTemplates[nParamKey];
        }

        internal void SetupRenderingData(PaletteGroupBar pgbHost)
        {
            // Booleans are written as the lowercase script literals true and false.
            SetConstructionParamInternal((int)EParam.Enable, pgbHost.Enabled ? "true" : "false");
            SetConstructionParamInternal((int)EParam.PalettesID, pgbHost.PalettesID);
            // The enum is written as its numeric value, so an underlying value of 1 becomes "1".
            SetConstructionParamInternal((int)EParam.DraggingStyle, ((int)pgbHost.DraggingStyle).ToString());
            SetConstructionParamInternal((int)EParam.HTTPHandlerName, pgbHost.HTTPHandlerName);
            SetConstructionParamInternal((int)EParam.ExpandSingleGroup, pgbHost.ExpandSingleGroup ? "true" : "false");
            // The three client handler names are set only when IsStringEmpty reports them
            // non-empty. Otherwise their parameter slots are never set.
            if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsStringEmpty(pgbHost.OnClientNodeClick))
                SetConstructionParamInternal((int)EParam.OnClientNodeClick, pgbHost.OnClientNodeClick);
            if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsStringEmpty(pgbHost.OnClientMouseOver))
                SetConstructionParamInternal((int)EParam.OnClientMouseOver, pgbHost.OnClientMouseOver);
            if (!Syncfusion.Web.UI.WebControls.Shared.Utilities.IsStringEmpty(pgbHost.OnClientMouseOut))
                SetConstructionParamInternal((int)EParam.OnClientMouseOut, pgbHost.OnClientMouseOut);
        }
    }
}

/*
 * Renders an overview control for a diagram web control in two phases. PreRender registers the
 * shared script set and the overview script, fills the script manager's construction parameters
 * from the host, and registers the resulting construction code as a startup script keyed on the
 * host's client id. Render does nothing at design time. Otherwise it appends an absolutely
 * positioned image, whose source asks the host's HTTP handler for the diagram document scaled to
 * fit the control, and then a bordered frame layered above that image. The script manager, the
 * resource manager and both contexts are built once in the constructor and exposed through
 * read-only properties.
 */
namespace Syncfusion.Web.UI.WebControls.Diagram
{
    #region Using declarations
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using Syncfusion.Windows.Forms.Diagram;
    using Syncfusion.Web.UI.HTML;
    using Syncfusion.Web.UI.WebControls.Shared.Common;
    using CSSStyle = Syncfusion.Web.UI.CSSManager.CSSStyle;
    #endregion

    /// <summary>
    /// Renderer of the overview control: registers the overview scripts and the script that builds its
    /// client object, and adds the overview image of the associated diagram with its resize frame.
    /// </summary>
    internal class OverviewRenderer : CommonRendererBase
    {
        #region Constants
        /// <summary>Script file with the client overview class.</summary>
        private const string c_sOverviewScriptLink = "Overview.js";
        #endregion

        #region Members
        /// <summary>
        /// Each of these four fields is assigned once in the constructor and is never replaced
        /// afterwards.
        /// </summary>
        private OverviewClientScriptManager m_csmScriptManager = null;
        private OverviewWebResourceManager m_wrmResourceManager = null;
        private PreRenderingContext m_prcRenderingContext = null;
        private RenderingContext m_rcRenderingContext = null;
        #endregion

        #region Construction
        public OverviewRenderer(OverviewWebControl owcHostControl) : base(owcHostControl)
        {
            // A non-empty ClientObjectId is used as the client object's name. Otherwise the name
            // is "_sf" plus the client id, so ClientID "Overview1" gives "_sfOverview1".
            string sClientObject = owcHostControl.ClientObjectId != string.Empty ? owcHostControl.ClientObjectId : "_sf" + owcHostControl.ClientID;
            m_csmScriptManager = new OverviewClientScriptManager(owcHostControl, sClientObject);
            m_wrmResourceManager = new OverviewWebResourceManager(owcHostControl);
            // Both contexts receive the same resource manager instance built just above.
            m_rcRenderingContext = new RenderingContext(owcHostControl.Page, m_wrmResourceManager);
            m_prcRenderingContext = new PreRenderingContext(owcHostControl.Page, m_wrmResourceManager);
        }
        #endregion

        #region Properties
        public OverviewClientScriptManager ScriptManager
        {
            get { return m_csmScriptManager; }
        }

        public OverviewWebResourceManager ResourceManager
        {
            get { return m_wrmResourceManager; }
        }

        public new OverviewWebControl HostControl
        {
            get { return base.HostControl as OverviewWebControl; }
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
        /// Registers the resources and the construction script of the client object.
        /// </summary>
        public override void PreRender(PreRenderingContext prcContext)
        {
            // Resources are registered first. SetupRenderingData must run before
            // ControlConstructionCode is read, so that the construction parameters are already set
            // when the code is built.
            RegisterResources(prcContext);
            this.ScriptManager.SetupRenderingData(this.HostControl);
            // The startup script is keyed on a value generated from the host's client id.
            prcContext.WebResources.RegisterStartupScript(this.HostControl,
                WebResourceManager.GenerateKeyUniqueID(this.HostControl.ClientID), this.ScriptManager.ControlConstructionCode);
            // Flushes the pending registrations once the startup script has been added.
            prcContext.WebResources.FlushRegistrationData();
        }

        /// <summary>
        /// Adds the overview image of the associated diagram, scaled to fit the control, and the frame
        /// the user moves over it.
        /// </summary>
        public override void Render(RenderingContext rcContext)
        {
            // At design time neither the image nor the frame is added.
            if (Syncfusion.Web.UI.WebControls.Shared.Utilities.IsDesignTime())
                return;
            OverviewWebControl owcHost = this.HostControl;
            // Every path after this push reaches the matching PopCurrentControl at the end, which
            // keeps push and pop paired.
            rcContext.PushCurrentControl(owcHost);

            DiagramWebControl dwcDiagram = owcHost.DiagramWebControl;
            // Without an associated diagram, only the resize frame is added.
            if (dwcDiagram != null)
            {
                Model model = dwcDiagram.Model;
                // The document size is converted from the model's measurement units to pixels, so
                // it can be compared with the host's Width and Height values.
                float fWidth = MeasureUnitsConverter.Convert(model.DocumentSize.Width, model.MeasurementUnits, MeasureUnits.Pixel);
                float fHeight = MeasureUnitsConverter.Convert(model.DocumentSize.Height, model.MeasurementUnits, MeasureUnits.Pixel);
                // The zoom that fits the whole document into the control, in percent.
                float fZoom = 100f;
                // The zoom stays at 100 unless all four sizes are positive, which also keeps a
                // zero divisor out. Example: a 200 by 150 control and an 800 by 1000 px document
                // give min(0.25, 0.15) = 0.15, so the zoom is 15.
                if (fWidth > 0 && fHeight > 0 && owcHost.Width.Value > 0 && owcHost.Height.Value > 0)
                    fZoom = (float)Math.Min(owcHost.Width.Value / fWidth, owcHost.Height.Value / fHeight) * 100f;

                HtmlImage hiOverview = new HtmlImage();
                hiOverview.ID = owcHost.ID + "_OverviewImage";
                // The document id is URL-encoded. The zoom is written with the invariant culture,
                // so a fractional zoom such as 12.5 keeps its '.' separator under any culture.
                hiOverview.Src = owcHost.HTTPHandlerName + "?dID=" + HttpUtility.UrlEncode(dwcDiagram.DocumentID) +
                    "&Zoom=" + fZoom.ToString(CultureInfo.InvariantCulture);
                // The image is pinned to the top-left corner of the host so that the frame can be
                // laid over it.
                HtmlGenericControlEx.SetStyle(hiOverview, CSSStyle.Position, "absolute");
                HtmlGenericControlEx.SetStyle(hiOverview, CSSStyle.Left, "0px");
                HtmlGenericControlEx.SetStyle(hiOverview, CSSStyle.Top, "0px");
                owcHost.Controls.Add(hiOverview);
            }

            HtmlBlockElement hdFrame = new HtmlBlockElement();
            hdFrame.ID = owcHost.ID + "_ResizeFrame";
            HtmlGenericControlEx.SetStyle(hdFrame, CSSStyle.Position, "absolute");
            // A z-index of 10 lifts the frame above the image, which is given no z-index of its
            // own.
            HtmlGenericControlEx.SetStyle(hdFrame, CSSStyle.ZIndex, "10");
            // ColorTranslator.ToHtml writes a non-named color as a hex code, so RGB 255,0,0 gives
            // "1px solid #FF0000".
            hdFrame.Style["border"] = "1px solid " + ColorTranslator.ToHtml(owcHost.ResizeFrameColor);
            owcHost.Controls.Add(hdFrame);

            rcContext.PopCurrentControl();
        }

        /// <summary>
        /// Registers the common script set and the overview script when the context's resource manager
        /// is the overview's.
        /// </summary>
        internal void RegisterResources(PreRenderingContext prcContext)
        {
            // The 'as' cast means that a context whose resources are not an
            // OverviewWebResourceManager registers nothing and raises no error.
            OverviewWebResourceManager wrmManager = prcContext.WebResources as OverviewWebResourceManager;
            if (wrmManager != null)
            {
                wrmManager.RegisterScriptSet();
                // The overview script is registered with Global scope, whereas the palette
                // renderer registers its own script with Instance scope.
                wrmManager.RegisterClientScriptResource(c_sOverviewScriptLink, EResourceScope.Global);
                wrmManager.FlushRegistrationData();
            }
        }
        #endregion
    }
}

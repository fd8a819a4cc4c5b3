/*
 * Sets up a resource manager for the grouping grid and a small rendering context that pairs a page
 * with a resource manager. The manager points script, CSS and HTML string lookups at
 * component-scoped embedded resource roots. It registers the common grid script set and adds CSS
 * links whose element carries an ID chosen by the caller.
 */
using System;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using System.Web.UI;
using Syncfusion.Web.UI.HTML;
using System.Web.UI.HtmlControls;
using Syncfusion.Web.UI.WebControls.Shared.JSScriptGeneration;
using System.Web;
using Syncfusion.Grouping;
using System.Web.Hosting;
using System.Drawing.Design;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Xml.Serialization;
using Syncfusion.Globalization;
using Syncfusion.Linq;
using Syncfusion.Windows.Forms;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources;
using Syncfusion.Windows.Forms.Grid.Grouping;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping
{
#region GroupingGridWebResourceManager
    public class GroupingGridWebResourceManager : WebResourceManager
	{
        /// <summary>
        /// Shared between the two methods below: RegisterClientCSSResource sets it, and the link
        /// factory reads it when it builds the element.
        /// </summary>
        private string m_sCSSResourceID = string.Empty;
        public GroupingGridWebResourceManager(System.Web.UI.WebControls.WebControl host)
            : base(host)
		{
			//default scope is the global scope and should be set to the this component's scope:
			SetResourceAssemblyType( EResourceScope.Component, GetType() );
			string sResRoot;

			//each file type is associated with its own resource root
			sResRoot = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Scripts";
			SetResourceRoot(EResourceFileType.Script, EResourceScope.Component, sResRoot);

			sResRoot = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.Skins.CSS";
			SetResourceRoot(EResourceFileType.Css, EResourceScope.Component, sResRoot);

			sResRoot = "Syncfusion.Web.UI.WebControls.Grid.Grouping.Resources.HTML";
			SetResourceRoot(EResourceFileType.String, EResourceScope.Component, sResRoot);
		}


		
		public void RegisterNeededCommonScriptSet()
		{
			EResourceScript eResources = DefaultScriptResources;
			// The bitwise OR adds the grid core and popup editor scripts while keeping every
			// default flag already set.
			eResources |= EResourceScript.GridCore | EResourceScript.GridPopupEditor;
			RegisterCommonScriptSet(eResources);
		}

        

        public void RegisterClientCSSResource(string sLink, EResourceScope eResourceScope, string cssId)
			{
            // This must be assigned before registering, because GetCSSLinkControlWithID is handed
            // over as a delegate and reads this field to set the link's ID.
            m_sCSSResourceID = cssId;
            RegisterTypedClientResource(
                (int)EResourceFileType.Css,
                sLink,
				eResourceScope,
                GetCSSLinkControlWithID);
				}

        private HtmlControl GetCSSLinkControlWithID(string sLink)
		{
            HtmlLinkElement lmLink = new HtmlLinkElement();
            lmLink.ID = m_sCSSResourceID;
            lmLink.HRef = sLink;
            return lmLink;
        }
    }
    #endregion

    #region RenderingContexts
    internal class RenderingContextBase
    {
        WebResourceManager m_wrmResourceManager;
        Page m_pageHost;

        public RenderingContextBase(Page pageHost, WebResourceManager wrmResourceManager)
        {
            m_pageHost = pageHost;
            // When no manager is passed, a new one bound to the page is created, so this
            // constructor always leaves WebResources non-null.
            if (wrmResourceManager == null)
                m_wrmResourceManager = new WebResourceManager(pageHost);
            else
                m_wrmResourceManager = wrmResourceManager;
        }
        internal Page Page
        {
            get { return m_pageHost; }
        }
        internal WebResourceManager WebResources
        {
            get { return m_wrmResourceManager; }
        }
    }


    /// <summary>
    /// Carries the same page and resource manager as its base and declares no members of its own.
    /// </summary>
    internal class PreRenderingContext : RenderingContextBase
    {
        public PreRenderingContext(Page pageHost, WebResourceManager wrmResourceManager) :
            base(pageHost, wrmResourceManager)
        {
        }
    }


    #endregion

}

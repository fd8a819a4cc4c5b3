using System;
using System.Web.UI;
using Syncfusion.Windows.Forms.Diagram;
using System.Web.UI.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Configuration;
using Syncfusion.Web.UI.WebControls.Shared.Common;
using System.Web.Configuration;
using Syncfusion.Diagram.Base;
using Syncfusion.Web.UI.WebControls.Shared.Common.Designers;
using System.Web.UI.WebControls;
using Syncfusion.Diagram.Base.Wizard;
using System.Collections.Generic;
using Syncfusion.Web.UI.WebControls.Diagram.Wizards;
using Syncfusion.Web.UI.WebControls.Shared;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
	/// <summary>
	/// Provides design-time support in a visual designer.
	/// </summary>
	/// <remarks>
	/// <para>
	/// A designer is the design-time counterpart to a control.
	/// Through the use of designers, you can extend the design-time support for a control.
	/// The designer for a control defines and controls its appearance in a development tool
	/// and can supply additional support for it — for example, site menu commands that
	/// provide access to a particular control feature.
	/// </para>
	/// <para>
	/// Every ASP.NET server control uses a designer.
	/// A control can have an associated designer that is automatically instantiated when the page developer places the control on a Web Forms page.
	/// To associate a designer with your control, apply the System.Web.UI.Design.ControlDesignerAttribute attribute to your control type and specify the type of the designer.
	/// </para>
	/// </remarks>
	[ Description( "Provides design-time support in a visual designer." ) ]
	public class PaletteGroupBarDesigner : ControlDesigner
	{
		#region Http Handler Specific 

		// Path to the HTTP handler, for trusted and medium trust levels ...
		private const string HTTP_HANDLER_PATH = "PaletteImgRequest.ashx";

		// The type of the HTTP handler, for trusted and medium trust levels ...
		private const string HTTP_HANDLER_TYPE =
			"Syncfusion.Web.UI.WebControls.Diagram.ThumbNodeRenderHandler";

		// The name of the system.web configuration section
		private const string SYSTEM_WEB_SECTION = "system.web";
		// The name of the httpHandlers section
		private const string HANDLERS_SECTION = "httpHandlers";
		// The path to the httpHandler section
		private const string HTTP_HANDLERS_SECTION = "system.web/httpHandlers";

		#endregion

        // true when wizard need to be shown for the Diagram
        private bool m_bAllowAskUseToAddMultiPage = false;

		#region properties

	    /// <summary>
		/// Gets associated Syncfusion.Web.UI.WebControls.Diagram.PaletteGroupBar control.
		/// </summary>
		/// <value>
		/// The associated Syncfusion.Web.UI.WebControls.Diagram.PaletteGroupBar control.
		/// </value>
		public PaletteGroupBar PaletteGroupBarControl 
		{
			// Null when the designed component is not a PaletteGroupBar.
			get {	return Component as PaletteGroupBar; }
		}

		/// <summary>
		/// Gets the collection of DesignerActionList objects that relates to the Component.
		/// </summary>
		/// <value>
		/// A System.ComponentModel.Design.DesignerActionList objects.
		/// </value>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				DesignerActionListCollection actionLists = base.ActionLists;
				// Inserting at index 0 puts the palette actions ahead of the actions supplied by
				// the base designer.
				actionLists.Insert( 0, new PaletteDesignerActionList( Component ) );
				return actionLists;
			}
		}

		/// <summary>
		/// Gets the collection of AutoFormat objects available to the associated control.
		/// </summary>
		/// <value>
		/// A collection of System.Web.UI.Design.DesignerAutoFormat objects.
		/// </value>
        public override DesignerAutoFormatCollection AutoFormats
        {
            get
            {
                // returns collection of AstoFormats items
                IAutoFormat autoFormest = Component as IAutoFormat;
                DesignerAutoFormatCollection aafc = new DesignerAutoFormatCollection();
                // When the component is not an IAutoFormat host or has no items, an empty
                // collection is returned and no auto formats are offered.
                if (autoFormest != null && autoFormest.HasItems)
                {
                    foreach (string isAutoFormat in AutoFormatImpl.GetAutoFormats(autoFormest))
                    {
                        CommonDesignerAutoFormat cdaf = new CommonDesignerAutoFormat(isAutoFormat, "");
                        aafc.Add(cdaf);

                    }
                }//endif
                return aafc;
            }
        }
	    #endregion

		#region IControlDesigner Members

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            base.Initialize(component);
            // The wizard is armed only when the control is added outside root designer loading, so
            // reopening a page that already holds the control does not prompt again.
            if (!RootDesigner.IsLoading)
            {
                m_bAllowAskUseToAddMultiPage = true;
            }
        }

        public override void OnSetParent()
            {
                base.OnSetParent();

                // enter design mode or property change avoiding infinite loop if the wizzard starts 
                // automaticaly during designer InvokeTransactedChange // loading designer
                if ((m_bAllowAskUseToAddMultiPage) && (DiagramLoadBaseWizard.GetAutoRunWizard()))
                {
                    // The wizard runs inside a transacted change so the palettes it adds are
                    // recorded as one change to the component.
                    ControlDesigner.InvokeTransactedChange(Component,
                        new TransactedChangeCallback(ApplyBinding), null,
                        "my description");
                }
            }

            private bool ApplyBinding(object context)
            {
                int nlength=0;
                // instal new multipages ...
                DiagramWebOnLoadWizard dnWiz = new DiagramWebOnLoadWizard(PaletteGroupBarControl);
                dnWiz.ShowDialog();
                // Any exception while reading the path count ends the change with nothing added,
                // and it still reports success.
                try
                {
                    nlength = dnWiz.EDPPath.Length;
                }
                catch { return true; }

                // The incoming context argument is not used; from here on it holds the wizard,
                // which the loop reads through its DiagramLoadBaseWizard base type.
                context = dnWiz;

                // binding EDP...
                PaletteGroupBar wbCtrl = this.PaletteGroupBarControl;

                DesignerTransaction tran = null;
                IDesignerHost host = (IDesignerHost)wbCtrl.Site.GetService(typeof(IDesignerHost));

                // The host transaction brackets all AddPalette calls so they are committed
                // together.
                tran = host.CreateTransaction("TransActionName");

                for (int i = 0; i < nlength; i++)
                {
                    PaletteGroupBarControl.AddPalette(((DiagramLoadBaseWizard)context).EDPPath[i]);
                }
                tran.Commit();
                return true;
            }

        /// <summary>
        /// Action to add web.config entry to enable http handler.
        /// </summary>
        private static HttpHandlerAction Action
        {
            get
            {
                Type type = typeof( PaletteGroupBar );
                // The handler type is written as "type,assembly full name" and uses the assembly
                // that holds PaletteGroupBar. For example:
                // "Syncfusion.Web.UI.WebControls.Diagram.ThumbNodeRenderHandler,<full name of that
                // assembly>".
                string typeString = string.Format( "{0},{1}", HTTP_HANDLER_TYPE, type.Assembly.FullName );
                // The verb "*" maps the handler path for every HTTP verb.
                return new HttpHandlerAction( HTTP_HANDLER_PATH, typeString, "*" );
            }
        }

        public override string GetDesignTimeHtml()
        {
            // Every design-time render rewrites the handler entry in web.config before the HTML is
            // produced.
            RegisterHttpHandler();
            return base.GetDesignTimeHtml();
        }

        private bool IsHttpHandlerRegistered()
        {
            IWebApplication webApp = (IWebApplication)GetService( typeof( IWebApplication ) );

            if( webApp != null )
            {
                // The configuration is opened read-only because this method only checks for the
                // entry.
                Configuration webConfig = webApp.OpenWebConfiguration( true );
                if( webConfig != null )
                {
                    HttpHandlersSection hhs = (HttpHandlersSection)webConfig.GetSection(
                        HTTP_HANDLERS_SECTION );

                    // The match is made against a freshly built action, so only an entry with the
                    // same path, type and verb counts as registered.
                    if( hhs != null && hhs.Handlers.IndexOf( Action ) >= 0 )
                        return true;
                }
            }

            // This also returns false when no web application service or configuration is
            // available.
            return false;
        }

        /// <summary>
        /// Creates entry in web.config.
        /// the registration is like the following one:
        /// <httpHandlers>
        ///    <add path="PaletteImgRequest.ashx" type="Syncfusion.Web.UI.WebControls.Diagram.ThumbNodeRenderHandler,[assembly full name]"
        ///    verb="*"/>        
        ///    </httpHandlers>
        /// </summary>
        private void RegisterHttpHandler()
        {
            IWebApplication webApp = (IWebApplication)GetService( typeof( IWebApplication ) );

            if( webApp != null )
            {
                // The configuration is opened writable because the entry is added and saved.
                Configuration webConfig = webApp.OpenWebConfiguration( false );
                if( webConfig != null )
                {
                    HttpHandlersSection hhs = (HttpHandlersSection)webConfig.GetSection(
                        HTTP_HANDLERS_SECTION );

                    // When the httpHandlers section is absent, a new one is created and placed
                    // under system.web.
                    if( hhs == null )
                    {
                        hhs = new HttpHandlersSection();

                        ConfigurationSectionGroup systemWebGroup =
                            webConfig.GetSectionGroup( SYSTEM_WEB_SECTION );

                        if( systemWebGroup == null )
                            webConfig.SectionGroups.Add( SYSTEM_WEB_SECTION,
                                new ConfigurationSectionGroup() );

                        systemWebGroup.Sections.Add( HANDLERS_SECTION, hhs );
                    }

                    // Any existing entry for this verb and path is removed before adding, so
                    // repeated renders keep exactly one registration.
                    hhs.Handlers.Remove( "*", HTTP_HANDLER_PATH );
                    hhs.Handlers.Add( Action );
                    // Minimal mode writes only the settings that differ from inherited values.
                    webConfig.Save( ConfigurationSaveMode.Minimal );
                }
            }
        }


		#endregion
    }

    internal class PaletteDesignerActionList : DesignerActionList
    {
        #region Event handlers
        private PaletteGroupBar pgb;

        public PaletteDesignerActionList(System.ComponentModel.IComponent component)
            : base(component)
        {
            // Null when the component is not a PaletteGroupBar; every property access below goes
            // through this field.
            pgb = component as PaletteGroupBar;
        }
        #endregion // Event handlers

        #region Designer properties
        public bool EnableCallbacks
        {
            // Values are read and written through property descriptors rather than directly, so
            // the designer sees the change.
            get { return (bool)GetValue("EnableCallbacks"); }
            set { SetValue("EnableCallbacks", value); }
        }

        public DragDropManager.DraggingStyleType DraggingStyle
        {
            get { return (DragDropManager.DraggingStyleType)GetValue("DraggingStyle"); }
            set { SetValue("DraggingStyle", value); }
        }
        #endregion
        /// <summary>
        /// Set properties
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        protected void SetValue(string propertyName, object value)
        {
            PropertyDescriptor colProperty = GetProperty(propertyName);
            colProperty.SetValue(pgb, value);
        }

        protected object GetValue(string propertyName)
        {
            PropertyDescriptor colProperty = GetProperty(propertyName);
            return colProperty.GetValue(pgb);
        }

        protected PropertyDescriptor GetProperty(string propertyName)
        {
            PropertyDescriptor colProperty = TypeDescriptor.GetProperties(pgb)[propertyName];
            // An unknown property name throws an ArgumentException that names the control type.
            if (colProperty == null)
                throw new ArgumentException("Property " + propertyName + " not found in " + pgb.GetType());
            else
                return colProperty;
        }

        public void BuildPalettes()
        {
            // Component.Site must be set; when no designer host is available, nothing happens.
            IDesignerHost host = Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
            if (host != null)
            {
                ComponentDesigner designer = host.GetDesigner(pgb) as ComponentDesigner;
                PropertyDescriptor prop = TypeDescriptor.GetProperties(pgb)["Palettes"];
                // This opens the collection editor on the control's Palettes property.
                CollectionEditHelper cem = new CollectionEditHelper(designer, prop);
                cem.EditItems();
            }
        }

        /// <summary>
        /// Shows the configuration wizard in design time
        /// </summary>
        public void ShowWizard()
        {
            // This follows the same wizard flow as the designer's own auto-run, but it is started
            // on demand from the smart tag.
            ControlDesigner.InvokeTransactedChange(pgb,
                new TransactedChangeCallback(ApplyBinding), null,
                "wizard description");
        }

        private bool ApplyBinding(object context)
        {
            int nlength = 0;
            // instal new multipages ...
            DiagramWebOnLoadWizard dnWiz = new DiagramWebOnLoadWizard(pgb);
            dnWiz.ShowDialog();
            try
            {
                nlength = dnWiz.EDPPath.Length;
            }
            catch { return true; }

            context = dnWiz;

            // binding EDP...
            PaletteGroupBar wbCtrl = pgb;

            DesignerTransaction tran = null;
            IDesignerHost host = (IDesignerHost)wbCtrl.Site.GetService(typeof(IDesignerHost));

            tran = host.CreateTransaction("WizardTransActionName");

            for (int i = 0; i < nlength; i++)
            {
                pgb.AddPalette(((DiagramLoadBaseWizard)context).EDPPath[i]);
            }
            tran.Commit();
            return true;
        }

        #region GetSortedActionItems


        public override DesignerActionItemCollection GetSortedActionItems()
        {
            DesignerActionItemCollection items = new DesignerActionItemCollection();
            // Items appear in this order: BuildPalettes first, then the Behavior header with its
            // two properties, then the wizard.
            items.Add(new DesignerActionMethodItem(this, "BuildPalettes", "BuildPalettes"));
            items.Add(new DesignerActionHeaderItem("Behavior"));
            // The member names here must match the properties of this class, and the category must
            // match the header text.
            items.Add(new DesignerActionPropertyItem("DraggingStyle", "DraggingStyle", "Behavior"));
            items.Add(new DesignerActionPropertyItem("EnableCallbacks", "EnableCallbacks", "Behavior"));
            // The final true also publishes ShowWizard as a designer verb.
            DesignerActionMethodItem dami = new DesignerActionMethodItem(
                this, "ShowWizard", "Show Wizard", true);
            items.Add(dami);

            return items;
        }

        #endregion
    }


    /// <summary>
    /// Supplies the editor service, descriptor context and service provider that a CollectionEditor
    /// needs when it is opened outside the property grid.
    /// </summary>
    internal class CollectionEditHelper : System.Windows.Forms.Design.IWindowsFormsEditorService, ITypeDescriptorContext, IServiceProvider
    {
        private IComponentChangeService m_componentChangeSvc;
        private ComponentDesigner m_designer;
        private PropertyDescriptor m_targetProperty;

        internal CollectionEditHelper(ComponentDesigner designer, PropertyDescriptor prop)
        {
            m_designer = designer;
            m_targetProperty = prop;
        }

        /// <summary>
        /// Invokes the collection editor to edit the toolbar collection
        /// </summary>
        public void EditItems()
        {
            DesignerActionUIService actionUI = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
            if (actionUI != null)
                actionUI.HideUI(m_designer.Component);
            object target = m_targetProperty.GetValue(m_designer.Component);
            if (target != null)
            {
                // Only a CollectionEditor is used; any other editor type, or a null value, leaves
                // nothing to edit.
                CollectionEditor ce = TypeDescriptor.GetEditor(target, typeof(System.Drawing.Design.UITypeEditor)) as CollectionEditor;
                if (ce != null)
                    ce.EditValue(this, this, target);
            }

        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            // The change is reported without old or new values.
            ChangeService.OnComponentChanged(m_designer.Component, m_targetProperty, null, null);
        }

        bool ITypeDescriptorContext.OnComponentChanging()
        {
            try
            {
                ChangeService.OnComponentChanging(m_designer.Component, m_targetProperty);
            }
            catch (CheckoutException cEx)
            {
                // Canceled is a shared static instance, so a reference comparison finds it. A
                // canceled checkout returns false to abort the edit, and other checkout failures
                // propagate.
                if (cEx == CheckoutException.Canceled)
                    return false;
                else
                    throw;
            }

            return true;
        }

        public object GetService(Type serviceType)
        {
            // Requests for the two interfaces this class implements are answered by the class
            // itself. Other services come from the component's site, and the result is null when
            // the component is unsited.
            if (serviceType == typeof(ITypeDescriptorContext) || serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
                return this;

            if (m_designer.Component.Site != null)
                return m_designer.Component.Site.GetService(serviceType);

            return null;
        }

        /// <summary>
        /// Drop-down hosting is not supported; only modal dialogs are shown.
        /// </summary>
        void System.Windows.Forms.Design.IWindowsFormsEditorService.CloseDropDown()
        {

        }

        void System.Windows.Forms.Design.IWindowsFormsEditorService.DropDownControl(System.Windows.Forms.Control control)
        {

        }

        DialogResult System.Windows.Forms.Design.IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            System.Windows.Forms.Design.IUIService uiSvc = GetService(typeof(System.Windows.Forms.Design.IUIService)) as System.Windows.Forms.Design.IUIService;
            // IUIService is preferred for parenting the dialog. The fallback uses the component as
            // owner, which is null when the component is not a window.
            if (uiSvc != null)
                return uiSvc.ShowDialog(dialog);

            return dialog.ShowDialog(m_designer.Component as IWin32Window);

        }

        private IComponentChangeService ChangeService
        {
            get
            {
                // The service is cached after the first non-null lookup; a null result is looked
                // up again on the next access.
                if (m_componentChangeSvc == null)
                    m_componentChangeSvc = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

                return m_componentChangeSvc;
            }
        }

        IContainer ITypeDescriptorContext.Container
        {
            get
            {
                if (m_designer.Component.Site != null)
                    return m_designer.Component.Site.Container;

                return null;
            }
        }


        object ITypeDescriptorContext.Instance
        {
            get { return m_designer.Component; }
        }

        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return m_targetProperty; }
        }
    }

}

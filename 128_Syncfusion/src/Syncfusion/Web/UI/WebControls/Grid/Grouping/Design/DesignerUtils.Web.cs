/*
 * Supplies the design-time support for the grouping grid web control.
 * GridGroupingWebControlDesigner keeps the control in `grid` once Initialize has run, and
 * CreateVerbs in WebGridDesignerUtils returns verbs whose handlers read that field. The handlers
 * add or remove the pager and navigator bars, and copy, paste, save or load the engine schema and
 * the look and feel as XML text through the clipboard or files. Changes are reported through
 * NotifyChanges, which raises ComponentChanging and then ComponentChanged on
 * IComponentChangeService. The designer also listens to those events and refreshes the grid's type
 * descriptor when a changed property value reports that it is inside a collection editor. It
 * builds the template groups for the table, the columns, the button bars and the summary rows.
 */
namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Design
{
	using System;
	using System.ComponentModel.Design;
	using System.ComponentModel;
	using System.Collections;
	using System.Data;
	using System.IO;
	using System.Xml;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
    using System.Xml.Serialization;

    /// <summary>
    /// Holds the verb handlers for the grid designer; every handler reaches the control through
    /// designer.grid, so they depend on the designer's Initialize having set that field.
    /// </summary>
    internal class WebGridDesignerUtils
	{
		/// <summary>
		/// Back-reference used for the control, for services and for change notification.
		/// </summary>
		GridGroupingWebControlDesigner designer;

		#region Constructors

		internal WebGridDesignerUtils(GridGroupingWebControlDesigner designer)
		{
			this.designer = designer;
		}

		#endregion

		#region DesignerVerbs

		/// <summary>
		/// Returns a new collection of ten verbs on each call, each label paired with its handler;
		/// labels ending in "..." open a file dialog.
		/// </summary>
		public DesignerVerbCollection CreateVerbs()
		{
			// Add user interface verbs to main designer.
			DesignerVerbCollection verbs = new DesignerVerbCollection();

			verbs.Add(new DesignerVerb("Show/Hide PagerBar...", new EventHandler(verbs_PagerBar)));
			verbs.Add(new DesignerVerb("Show/Hide NavigatorBar...", new EventHandler(verbs_NavigationBar)));
			verbs.Add(new DesignerVerb("Copy Schema", new EventHandler(verbs_CopySchema)));
			verbs.Add(new DesignerVerb("Paste Schema", new EventHandler(verbs_PasteSchema)));
			verbs.Add(new DesignerVerb("Save Schema ...", new EventHandler(verbs_SaveSchema)));
			verbs.Add(new DesignerVerb("Choose Schema ...", new EventHandler(verbs_ChooseSchema)));
			verbs.Add(new DesignerVerb("Copy Look and Feel", new EventHandler(verbs_CopyLookAndFeel)));
			verbs.Add(new DesignerVerb("Paste Look and Feel", new EventHandler(verbs_PasteLookAndFeel)));
			verbs.Add(new DesignerVerb("Save Look and Feel ...", new EventHandler(verbs_SaveLookAndFeel)));
			verbs.Add(new DesignerVerb("Choose Look and Feel ...", new EventHandler(verbs_ChooseLookAndFeel)));

			return verbs;
		}

		/// <summary>
		/// Toggles the pager bar: when the grid has none, a confirmed Yes adds a new PagerBar
		/// filled with its default buttons, otherwise a confirmed Yes removes the existing one with
		/// all its buttons.
		/// </summary>
		private void verbs_PagerBar(object sender, EventArgs e)
		{
			if (designer.grid.PagerBar == null)
			{
				DialogResult result =
					MessageBox.Show("Confirm addition of a new PagerBar with default buttons. You can edit/delete this bar later through the Grid Control's ButtonBars collection.",
					"Confirm PagerBar Addition", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					PagerBar pagerBar = new PagerBar();
					PagerBar.AddDefaultPagerBarButtons(pagerBar);
					designer.grid.ButtonBars.Add(pagerBar);
				}
			}
			else
			{
				DialogResult result =
					MessageBox.Show("Confirm deletion of the PagerBar. This will delete the PagerBar and any custom buttons added to it.",
					"Confirm PagerBar Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					designer.grid.ButtonBars.Remove(designer.grid.PagerBar);
				}
			}
			// Runs after either branch and whatever the answer, reporting ButtonBars as the
			// changed member.
			designer.NotifyChanges(TypeDescriptor.GetProperties(designer.grid).Find("ButtonBars", false));
		}

		/// <summary>
		/// Same toggle as the pager verb, applied to the NavigatorBar with its own default buttons.
		/// </summary>
		private void verbs_NavigationBar(object sender, EventArgs e)
		{
			if (designer.grid.NavigatorBar == null)
			{
				DialogResult result =
					MessageBox.Show("Confirm addition of a new NavigatorBar with default buttons. You can edit/delete this bar later through the Grid Control's ButtonBars collection.",
					"Confirm NavigatorBar Addition", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					NavigatorBar navigatorBar = new NavigatorBar();
					NavigatorBar.AddDefaultNavigatorBarButtons(navigatorBar);
					designer.grid.ButtonBars.Add(navigatorBar);
				}
			}
			else
			{
				DialogResult result =
					MessageBox.Show("Confirm deletion of the NavigatorBar. This will delete the NavigatorBar and any custom buttons added to it.",
					"Confirm NavigatorBar Deletion", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{
					designer.grid.ButtonBars.Remove(designer.grid.NavigatorBar);
				}
			}
			// Reported after either branch, as in the pager verb.
			designer.NotifyChanges(TypeDescriptor.GetProperties(designer.grid).Find("ButtonBars", false));
		}
		
		/// <summary>
		/// Serializes the engine into an in-memory string and puts that text on the clipboard,
		/// where the paste verb reads it back as text.
		/// </summary>
		private void verbs_CopySchema(object sender, EventArgs e)
		{
            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            WriteSchema(xtw);
            Clipboard.SetDataObject(sw.ToString());
		}

		/// <summary>
		/// Reads clipboard text and hands it to ApplySchema as engine XML; the user is asked before
		/// anything is replaced.
		/// </summary>
		private void verbs_PasteSchema(object sender, EventArgs e)
		{
			IDataObject d = System.Windows.Forms.Clipboard.GetDataObject();
			IUIService srv = (IUIService)designer.GetService(typeof(IUIService));

			if (d.GetDataPresent(DataFormats.Text))
			{

				string s = (string)d.GetData(DataFormats.Text);

				XmlTextReader xr = new XmlTextReader(new StringReader(s));
				// With DTD processing prohibited the reader throws an XmlException when the text
				// holds a DTD, so entity declarations are not expanded.
				xr.DtdProcessing = DtdProcessing.Prohibit;

				ApplySchema(xr, "the clipboard",
					"Engine Schema " + designer.grid.ID);
			}
			else
			{
				// Non-text clipboard content ends here; the error is shown only when the host
				// offers IUIService, otherwise the verb does nothing.
				string info = "No clipboard data found";

				if (srv != null)
				{
					srv.ShowError(info);
				}
			}
		}

		/// <summary>
		/// Writes the engine to the chosen file as UTF-8 XML; a cancelled dialog writes nothing.
		/// </summary>
		private void verbs_SaveSchema(object sender, EventArgs e)
		{
			FileDialog dlg = new SaveFileDialog();

			dlg.AddExtension = true;
			dlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextWriter xtw = new XmlTextWriter(dlg.FileName,
					System.Text.Encoding.UTF8);
				WriteSchema(xtw);

				// Closing flushes the writer and releases the file.
				xtw.Close();
			}
		}
		
		/// <summary>
		/// Loads engine XML from a chosen file and applies it after confirmation.
		/// </summary>
		private void verbs_ChooseSchema(object sender, EventArgs e)
		{
			FileDialog dlg = new OpenFileDialog();

			dlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextReader xr = new XmlTextReader(dlg.FileName);
				xr.DtdProcessing = DtdProcessing.Prohibit;
				// Only the file name without its directory is shown in the confirmation text.
				ApplySchema(xr, Path.GetFileName(dlg.FileName),
					"Engine Schema (" + Path.GetFileName(dlg.FileName) + ")");

				xr.Close();
			}
		}

		/// <summary>
		/// Creates the XmlSerializer on first use for the runtime type of the current engine and
		/// keeps it in the field, so later copies and saves reuse the same serializer.
		/// </summary>
		private void WriteSchema(XmlTextWriter xtw)
		{
			if (this.xmlSerializer == null)
				this.xmlSerializer = new XmlSerializer(designer.grid.Engine.GetType());
			this.xmlSerializer.Serialize(xtw, designer.grid.Engine);
		}

		/// <summary>
		/// Parses the XML into a new GridEngine before asking, so whatever CreateFromXml does with
		/// bad input happens before the prompt; on Yes the whole engine is replaced.
		/// </summary>
		private void ApplySchema(XmlReader xr, string info, string undoDescription)
		{
			GridEngine layout = GridEngine.CreateFromXml(xr);

			string msg = "Do you want to inititialize the grouping control with the definition from "
				+ info + "?\r\nYour existing settings will all be replaced.";

			DialogResult result = MessageBox.Show(msg,
				"Paste Engine Schema", MessageBoxButtons.YesNo);

			if (result == DialogResult.Yes)
			{
				designer.grid.Engine = layout;
				// No member is passed, so the change is reported for the whole component.
				designer.NotifyChanges();
			}
		}

		/// <summary>
		/// Writes the grid's look and feel to a string and places it on the clipboard as text.
		/// </summary>
		private void verbs_CopyLookAndFeel(object sender, EventArgs e)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);

			designer.grid.WriteXmlLookAndFeel(xtw);

			Clipboard.SetDataObject(sw.ToString());
			xtw.Close();
		}

		/// <summary>
		/// Mirrors the schema paste, but hands the clipboard text to ApplyLookAndFeel.
		/// </summary>
		private void verbs_PasteLookAndFeel(object sender, EventArgs e)
		{
			IDataObject d = System.Windows.Forms.Clipboard.GetDataObject();
			IUIService srv = (IUIService)designer.GetService(typeof(IUIService));

			if (d.GetDataPresent(DataFormats.Text))
			{

				string s = (string)d.GetData(DataFormats.Text);

				XmlTextReader xr = new XmlTextReader(new StringReader(s));
				xr.DtdProcessing = DtdProcessing.Prohibit;

				ApplyLookAndFeel(xr, "the clipboard",
					"Look and Feel " + designer.grid.ID);
			}
			else
			{
				string info = "No clipboard data found";

				if (srv != null)
				{
					srv.ShowError(info);
				}
			}
		}
		
		/// <summary>
		/// Saves the look and feel as UTF-8 XML to the chosen file.
		/// </summary>
		private void verbs_SaveLookAndFeel(object sender, EventArgs e)
		{
			FileDialog dlg = new SaveFileDialog();

			dlg.AddExtension = true;
			dlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextWriter xtw = new XmlTextWriter(dlg.FileName,
					System.Text.Encoding.UTF8);
				designer.grid.WriteXmlLookAndFeel(xtw);

				xtw.Close();
			}
		}
		
		/// <summary>
		/// Loads look-and-feel XML from a chosen file, showing only the file name in messages.
		/// </summary>
		private void verbs_ChooseLookAndFeel(object sender, EventArgs e)
		{
			FileDialog dlg = new OpenFileDialog();

			dlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextReader xr = new XmlTextReader(dlg.FileName);
				xr.DtdProcessing = DtdProcessing.Prohibit;
				ApplyLookAndFeel(xr, Path.GetFileName(dlg.FileName),
					"Look and Feel  (" + Path.GetFileName(dlg.FileName) + ")");

				xr.Close();
			}
		}

		/// <summary>
		/// Unlike ApplySchema, asks first and parses only after Yes; ApplyTo changes the grid in
		/// place, which is why the prompt warns that there is no undo.
		/// </summary>
		private void ApplyLookAndFeel(XmlReader xr, string info, string undoDescription)
		{
			DialogResult result = MessageBox.Show(
				"This will affect the look and feel without support for undoing changes. Do you want to continue?",
				"Lack of undo support warning.", MessageBoxButtons.YesNo);

			if (result == DialogResult.Yes)
			{
				GridGroupingLookAndFeel lookAndFeel = GridGroupingLookAndFeel.CreateFromXml(xr);

				lookAndFeel.ApplyTo(designer.grid);

				designer.NotifyChanges();
			}
		}

		#endregion
        /// <summary>
        /// Cache for WriteSchema, built from the engine type seen at the first write.
        /// </summary>
        XmlSerializer xmlSerializer;
	}

	/// <summary>
	/// Component Designer that provides Properties for the selected control
	/// </summary>
	public class GridGroupingWebControlDesigner : System.Web.UI.Design.WebControls.DataBoundControlDesigner
	{
		#region Fields & Constructors
		/// <summary>
		/// Built on the first read of ActionLists and returned unchanged afterwards.
		/// </summary>
		DesignerActionListCollection actionList;
		/// <summary>
		/// Kept so the changing and changed handlers can be attached in Initialize.
		/// </summary>
		IComponentChangeService componentChangeService;

		private WebGridDesignerUtils designerUtils;
		/// <summary>
		/// Set in Initialize; internal so WebGridDesignerUtils can read and modify the control.
		/// </summary>
		internal GridGroupingControl grid;

		/// <summary>
		/// The helper is created here, before Initialize, but its handlers only touch grid when a
		/// verb runs.
		/// </summary>
		public GridGroupingWebControlDesigner()
		{
			designerUtils = new WebGridDesignerUtils(this);
		}

		#endregion

		/// <summary>
		/// Casts Component on each read, giving null when the component is not a
		/// GridGroupingControl; after Initialize it is the same object as grid.
		/// </summary>
		public GridGroupingControl GridControl
		{
			get
			{
				return Component as GridGroupingControl;
			}
		}

		#region Overrides

        /// <summary>
        /// Refuses to render a design view when the grid sits directly inside a TableScroller.
        /// </summary>
        public override string GetDesignTimeHtml(System.Web.UI.Design.DesignerRegionCollection regions)
        {
            if (GridControl.Parent is Syncfusion.Web.UI.WebControls.Shared.TableScroller)
            {
                // The message text comes from the grid's table descriptor localization, read
                // through the grid field set in Initialize.
                throw new Exception(grid.TableDescriptor.Localization.TableScrollerException);
            }
            return base.GetDesignTimeHtml(regions);
        }

		/// <summary>
		/// Adds GridActionList to the base lists once, then returns the same collection on later
		/// reads.
		/// </summary>
		public override DesignerActionListCollection ActionLists
		{
			get
			{
				if (actionList == null)
				{
					actionList = base.ActionLists;
					actionList.Add(new Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers.GridActionList(this.Component));
				}
				return actionList;
			}
		}

        /// <summary>
        /// Sets the shared IsPersisting flag only for the duration of the base call and restores
        /// the earlier value in finally, so an exception or a nested call leaves the flag as it
        /// was.
        /// </summary>
        public override string GetPersistenceContent()
        {
            bool oldIsPersisting = Syncfusion.Design.DesignerPersistance.IsPersisting;

            try
            {
                Syncfusion.Design.DesignerPersistance.IsPersisting = true;
                return base.GetPersistenceContent();
            }
            finally
            {
                Syncfusion.Design.DesignerPersistance.IsPersisting = oldIsPersisting;
            }
        }

		/// <summary>
		/// Builds four Register directives, each with the grid assembly's own version string placed
		/// at {0}, shows them to the user, and then runs the base initialization.
		/// </summary>
		public override void InitializeNewComponent(IDictionary defaultValues)
		{
			string strVersion = grid.GetType().Assembly.GetName().Version.ToString();
			string strRegister = string.Format(@"
<%@ Register TagPrefix=""ssw"" Namespace=""Syncfusion.Web.UI.WebControls.Shared"" Assembly=""Syncfusion.Shared.Web, Version={0}, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89"" %>
<%@ Register TagPrefix=""ssb"" Namespace=""Syncfusion.Styles"" Assembly=""Syncfusion.Shared.Base, Version={0}, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89"" %>
<%@ Register TagPrefix=""sgw"" Namespace=""Syncfusion.Windows.Forms.Grid"" Assembly=""Syncfusion.Grid.Windows, Version={0}, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89"" %>
<%@ Register TagPrefix=""sgb"" Namespace=""Syncfusion.Grouping"" Assembly=""Syncfusion.Grouping.Base, Version={0}, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89""%>", strVersion);
			MessageBox.Show("Add the following Register directives to the top of the aspx file to enable the designer reference the types in the corresponding assemblies.\r\n" + strRegister, "Grid.Grouping.Web Register tag information:");
			base.InitializeNewComponent(defaultValues);
		}
		#endregion

		#region InitializeComponent & Dispose
		/// <summary>
		/// Calls base first so Component is available, then caches the grid, registers itself as
		/// its ControlDesigner, and turns on template editing.
		/// </summary>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			grid = (GridGroupingControl)this.Component;

			this.grid.ControlDesigner = this;
			SetViewFlags(System.Web.UI.Design.ViewFlags.TemplateEditing, true);

            // Add register directive
            try
            {
                // Reaches a non-public RegisterDirectiveService on the root designer and an
                // explicitly implemented interface method through reflection; any exception along
                // the way (no host, no property) is caught and ignored, so Initialize still
                // reaches the event subscriptions.
                System.ComponentModel.Design.IDesignerHost host = component.Site.Container as System.ComponentModel.Design.IDesignerHost;
                System.ComponentModel.Design.IDesigner designer = host.GetDesigner(host.RootComponent);
                Type designerType = designer.GetType();

                System.Reflection.PropertyInfo registerService = designerType.GetProperty("RegisterDirectiveService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                object registerDerictiveService = registerService.GetValue(designer, new object[] { });
                System.Reflection.MethodInfo registerMethodInfo = registerDerictiveService.GetType().GetMethod("Microsoft.VisualStudio.Web.WebForms.IRegisterDirectiveService.EnsureCustomControlRegisterDirective", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // When the method cannot be found, no directives are added.
                if (registerMethodInfo != null)
                {
                    // Add all the types used inside the control for the properties
                    registerMethodInfo.Invoke(registerDerictiveService, new object[] { typeof(Syncfusion.Web.UI.WebControls.Shared.SelectionMode) });
                    // One type from each referenced namespace is passed, so a directive exists for
                    // each namespace that property markup uses.
                    registerMethodInfo.Invoke(registerDerictiveService, new object[] { typeof(Syncfusion.Styles.StyleInfoBase) });
                    registerMethodInfo.Invoke(registerDerictiveService, new object[] { typeof(Syncfusion.Windows.Forms.Grid.GridStyleInfo) });
                    registerMethodInfo.Invoke(registerDerictiveService, new object[] { typeof(Syncfusion.Grouping.Table) });
                }


            }
            catch (Exception)
            {
            }

			// The handlers below run for every component change in the host, not only changes to
			// this grid.
			componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			componentChangeService.ComponentChanging += new System.ComponentModel.Design.ComponentChangingEventHandler(componentChangeService_ComponentChanging);
			componentChangeService.ComponentChanged += new System.ComponentModel.Design.ComponentChangedEventHandler(componentChangeService_ComponentChanged);
		}

		/// <summary>
		/// Looks up the changed member by name on the changed component, reads its current value
		/// and passes it to ForceRefill; a null member or component is ignored.
		/// </summary>
		private void componentChangeService_ComponentChanging(object sender, ComponentChangingEventArgs e)
		{
			if (e.Member != null && e.Component != null)
			{
				PropertyDescriptor descriptor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name];
				if (descriptor != null)
				{
					object value = descriptor.GetValue(e.Component);
					ForceRefill(value);
				}
			}
		}

		/// <summary>
		/// Repeats the changing handler's check after the change, so a refresh can happen both
		/// before and after an edit.
		/// </summary>
		private void componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			if (e.Member !=null && e.Component !=null)
			{
				PropertyDescriptor descriptor = TypeDescriptor.GetProperties(e.Component)[e.Member.Name];
				if (descriptor !=null)
				{
					object value = descriptor.GetValue(e.Component); 
					ForceRefill(value);
				}
			}
		}

		/// <summary>
		/// Refreshes the grid's type descriptor only when the value implements
		/// IInsideCollectionEditorProperty and reports InsideCollectionEditor as true; a null value
		/// fails the type test.
		/// </summary>
		private void ForceRefill(object PropertyObj)
		{
			if (PropertyObj is Syncfusion.Grouping.IInsideCollectionEditorProperty && ((Syncfusion.Grouping.IInsideCollectionEditorProperty)PropertyObj).InsideCollectionEditor)
			{
				TypeDescriptor.Refresh(GridControl);
			}
		}

		/// <summary>
		/// Makes the base GetService reachable from WebGridDesignerUtils.
		/// </summary>
		internal new object GetService(Type serviceType)
		{
			return base.GetService(serviceType);
		}

		#endregion

		/// <summary>
		/// Formats come from the control's own AutoFormat implementation.
		/// </summary>
		public override System.Web.UI.Design.DesignerAutoFormatCollection AutoFormats
		{
			get
			{
				return GridControl.OwnAutoFormatImpl.GetDesignerAutoFormats();
			}
		}

		/// <summary>
		/// Builds the groups afresh on each read: table templates, control templates, one group per
		/// column, a group for all bars, one group per button bar and one per summary row.
		/// </summary>
		public override System.Web.UI.Design.TemplateGroupCollection TemplateGroups
		{
			get
			{
				System.Web.UI.Design.TemplateGroupCollection groups = base.TemplateGroups;

				System.Web.UI.Design.TemplateGroup groupTable =
					new System.Web.UI.Design.TemplateGroup("&Item Templates");
				// Each definition binds a template name to the property of the same name on the
				// object passed, here the table descriptor.
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "HeaderTemplate", this.GridControl.TableDescriptor, "HeaderTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "ItemTemplate", this.GridControl.TableDescriptor, "ItemTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "EditItemTemplate", this.GridControl.TableDescriptor, "EditItemTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "GroupItemTemplate", this.GridControl.TableDescriptor, "GroupItemTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "PreviewTemplate", this.GridControl.TableDescriptor, "PreviewTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "FooterTemplate", this.GridControl.TableDescriptor, "FooterTemplate"));
				groupTable.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "FormModeTemplate", this.GridControl.TableDescriptor, "FormModeTemplate"));
				groups.Add(groupTable);

				System.Web.UI.Design.TemplateGroup groupTableControl =
					new System.Web.UI.Design.TemplateGroup("&Control Templates");
				groupTableControl.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "RowBtnTemplate", this.GridControl.TableDescriptor, "RowBtnTemplate"));
				groupTableControl.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "ExpandBtnTemplate", this.GridControl.TableDescriptor, "ExpandBtnTemplate"));
				groups.Add(groupTableControl);


				GridColumnDescriptorCollection columns = this.GridControl.TableDescriptor.Columns;
				// Columns are numbered by position from 0; with three columns the groups are
				// "Column &0 Templates" to "Column &2 Templates", where "&" marks the access key.
				for (int i = 0; i < columns.Count; i++)
				{
					string name = String.Format("Column &{0} Templates", i);
					System.Web.UI.Design.TemplateGroup groupColumn =
						new System.Web.UI.Design.TemplateGroup(name);
					GridColumnDescriptor column = columns[i];
					groupColumn.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "HeaderTemplate", column, "HeaderTemplate"));
					groupColumn.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "ItemTemplate", column, "ItemTemplate"));
					groupColumn.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "EditItemTemplate", column, "EditItemTemplate"));
					groupColumn.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "FooterTemplate", column, "FooterTemplate"));
					groups.Add(groupColumn);
				}

				System.Web.UI.Design.TemplateGroup buttons =
					new System.Web.UI.Design.TemplateGroup("Button Template (All Bars)");
				// These two templates belong to the grid itself rather than to a bar or a
				// descriptor.
				buttons.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "ButtonTemplate", this.GridControl, "ButtonTemplate"));
				buttons.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "GroupDropAreaTemplate", this.GridControl, "GroupDropAreaTemplate"));
				groups.Add(buttons);


				// Starts at -1 and is increased before use, so the first bar gets the name
				// "ButtonBar 0 Template".
				int i2 = -1;
				foreach (ButtonBar bar in this.GridControl.ButtonBars)
				{
					i2++;
					System.Web.UI.Design.TemplateGroup barButtons = new System.Web.UI.Design.TemplateGroup(String.Format("ButtonBar {0} Template", i2));
					barButtons.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, "ButtonTemplate", bar, "ButtonTemplate"));

					foreach (ButtonBarItem item in bar.BarItems)
					{
						// Adds one template per bar item, named after the item type; two items of
						// the same type give two definitions with the same name.
						barButtons.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, item.ButtonBarItemType.ToString(), bar, item.ButtonBarItemType.ToString()));
					}

					groups.Add(barButtons);

				}
				// Resets the counter so summary rows are numbered from 0 on their own.
				i2 = -1;
				foreach (GridSummaryRowDescriptor sa in this.GridControl.TableDescriptor.SummaryRows)
				{
					i2++;
					System.Web.UI.Design.TemplateGroup barsumrow =
						new System.Web.UI.Design.TemplateGroup(String.Format("SummaryRow {0} Template", i2));
					foreach (GridSummaryColumnDescriptor sacolumn in sa.SummaryColumns)
					{
						// The summary column name is used both as the template name and as the
						// property name on the summary row descriptor.
						barsumrow.AddTemplateDefinition(new System.Web.UI.Design.TemplateDefinition(this, sacolumn.Name, sa, sacolumn.Name));
					}

					groups.Add(barsumrow);
				}
				return groups;
			}
		}

		#region Notification

		/// <summary>
		/// Ensures that the Designer signals a change to the control's state (which can update
		/// the control, show an error indicator etc).
		/// </summary>
		public void NotifyChanges()
		{
			// A null member descriptor reports the change for the whole component.
			NotifyChanges(null);
		}

		/// <summary>
		/// Ensures that the Designer signals a change to the control's state (which can update
		/// the control, show an error indicator etc).
		/// </summary>
		public void NotifyChanges(MemberDescriptor memDescriptor)
		{
			// When the service is unavailable, nothing is reported; otherwise Changing and then
			// Changed are raised, with null old and new values.
			IComponentChangeService changeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if (changeService != null)
			{
				changeService.OnComponentChanging(Component, memDescriptor);
				changeService.OnComponentChanged(Component, memDescriptor, null, null);
			}

		}
		#endregion
	}
}

/*
 * Supplies the design-time smart-tag panel for a grid grouping control. GetSortedActionItems lists
 * the properties and methods shown under three headers, and the designer binds to them by name.
 * Behavior properties read the grid directly but write through property descriptors, so each
 * change reaches the designer as a component change. The Schema and Look And Feel properties work
 * as command menus: choosing a value runs a copy, paste, save or load action and then resets to
 * Choose_action. Schema actions serialize or rebuild the whole engine through XML, look-and-feel
 * actions only restyle the existing grid, and the remaining methods toggle button bars or open web
 * pages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Syncfusion.Windows.Forms.Design;
using System.Xml;
using System.IO;
using System.Diagnostics;
using Syncfusion.Grouping;
using Syncfusion.Web.UI.WebControls.Grid.Grouping.Design;
using System.Web;
using System.Xml.Serialization;

namespace Syncfusion.Web.UI.WebControls.Grid.Grouping.Designers
{
	public class GridActionList : DesignerActionList
	{
		/// <summary>
		/// Null if the component is not a GridGroupingControl, and nearly every member below
		/// dereferences it without a check.
		/// </summary>
		private GridGroupingControl grid;
        private DesignerActionUIService designerActionUISvc;
		private SearchSource ssOnlineSearchSource;
		/// <summary>
		/// Both drop-down values rest at Choose_action between selections, so the panel keeps
		/// showing the prompt item rather than the last action run.
		/// </summary>
		private DropDownAction m_schemaAction = DropDownAction.Choose_action;
		private DropDownAction m_lookAndFellAction = DropDownAction.Choose_action;
		/// <summary>
		/// Free text typed in the panel; Search URL-encodes it before building the address.
		/// </summary>
		private string sOnlineSearchPhrase;
		/// <summary>
		/// Created on first use by WriteSchema and then reused for every later copy or save from
		/// this action list.
		/// </summary>
		private XmlSerializer xmlSerializer;

		/// <summary>
		/// Initializes a new instance of the GridActionList class.
		/// </summary>
		/// <param name="component"></param>
		public GridActionList(IComponent component)
			: base(component)
		{
			this.grid = component as GridGroupingControl;
			this.designerActionUISvc = GetService(typeof(DesignerActionUIService)) as DesignerActionUIService;
	
		}


		#region Grid Specific Properties
		/// <summary>
		/// Handles errors when accessing PropertyDescriptors.
		/// </summary>
		private PropertyDescriptor GetPropertyByName(object obj, string propName)
		{
			// Looks the name up among the object's TypeDescriptor properties, not by plain
			// reflection. A missing name raises ArgumentException with the localized message and
			// the property name as the parameter name.
			PropertyDescriptor pd = TypeDescriptor.GetProperties(obj)[propName];
			if (pd == null)
			{
				throw new ArgumentException(grid.TableDescriptor.Localization.MatchingPropertyException, propName);
			}
			return pd;
		}
		#endregion

		#region Properties

		/// <summary>
		/// Reads go straight to the table descriptor. Writes use PropertyDescriptor.SetValue, which
		/// on a sited component raises the designer's changing and changed notifications so the
		/// edit is recorded like one made in the property grid.
		/// </summary>
		[DisplayName("Edit Cells")]
		[SRCategory("Behavior")]
		[SRDescription("Enables editing.")]
		public bool EnableEditing
		{
			get
			{
				return this.grid.TableDescriptor.AllowEdit;
				
			}
			set 
			{
				this.GetPropertyByName(this.grid.TableDescriptor, "AllowEdit").SetValue(this.grid.TableDescriptor, value);

			}
		}

		[DisplayName("Enable addnew")]
		[SRCategory("Behavior")]
		[SRDescription("Enables Adding New Record.")]
		public bool EnableAddNewRecord
		{
			get
			{
				return this.grid.TableDescriptor.AllowNew ;

			}
			set
			{
				this.GetPropertyByName(this.grid.TableDescriptor, "AllowNew").SetValue(this.grid.TableDescriptor, value);

			}
		}

		[DisplayName("Enable ColumnResize")]
		[SRCategory("Behavior")]
		[SRDescription("Enables Client Side Column Resizing.")]
		public bool EnableClientSideColumnResizing
		{
			get
			{
				return this.grid.ClientSideColumnResizing;

			}
			set
			{
				// Client-side resizing lives on the grid itself, not on the table descriptor, so
				// the descriptor is looked up on the grid.
				this.GetPropertyByName(this.grid, "ClientSideColumnResizing").SetValue(this.grid, value);

			}
		}

		[DisplayName("Enable ColumnSort")]
		[SRCategory("Behavior")]
		[SRDescription("Enables Sort Columns.")]
		public bool EnableSortColumns
		{
			get
			{
				return this.grid.TableOptions.AllowSortColumns;

			}
			set
			{
				// Sorting is a table option, so the descriptor comes from TableOptions.
				this.GetPropertyByName(this.grid.TableOptions, "AllowSortColumns").SetValue(this.grid.TableOptions, value);

			}
		}


		[DisplayName("DataSource Caching Mode")]
		[SRCategory("Behavior")]
		[SRDescription("Data Source Caching Mode.")]
		public Syncfusion.Web.UI.WebControls.Grid.Grouping.Common.DataSourceCachingMode DataSourceCachingMode
		{
			get
			{
				return this.grid.DataSourceCachingMode;
			}
			set
			{
				this.GetPropertyByName(this.grid, "DataSourceCachingMode").SetValue(this.grid, value);
			}
		}

		/// <summary>
		/// The editor is named by assembly-qualified string and loaded from the design assembly
		/// when the panel opens it.
		/// </summary>
		[DisplayName("Build Columns")]
		[SRCategory("Behavior")]
		[SRDescription("Builds Columns.")]
		[Editor("Syncfusion.Web.UI.WebControls.Grid.Grouping.Design.GridColumnDescriptorCollectionEditor, Syncfusion.Grid.Grouping.Web.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public GridColumnDescriptorCollection Columns
		{
			get
			{
				return this.grid.TableDescriptor.Columns;

			}
			set
			{
				this.GetPropertyByName(this.grid.TableDescriptor, "Columns").SetValue(this.grid.TableDescriptor, value);

			}
		}

		/// <summary>
		/// The field is never initialized, so an untouched panel searches the source whose enum
		/// value is zero.
		/// </summary>
		[DisplayName("Source")]
		[SRCategory("Documentation and Support Resource")]
		[SRDescription("Search source for article/code")]
		public SearchSource OnlineSearchSource
		{
			get
			{
				return this.ssOnlineSearchSource;
			}
			set
			{
				ssOnlineSearchSource = value;
			}
		}


		/// <summary>
		/// The borrowed editor shows the enum members as a drop-down list, which is what makes the
		/// property behave like a menu.
		/// </summary>
		[DisplayName("Schema")]
		[SRCategory("Settings")]
		[SRDescription("Choose action to perform with Schema")]
		[Editor("System.Web.UI.Design.WebControls.GridViewActionListDropDownListEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public DropDownAction SchemaAction
		{
			get
			{
				return m_schemaAction;
			}
			set
			{
				// Because the field is reset after every action, picking the same item twice in a
				// row still runs it twice. Example: the field holds Choose_action; choosing Copy
				// differs, runs CopySchema, then resets. Choosing Copy again differs once more and
				// runs again. Choosing Choose_action runs nothing.
				if (m_schemaAction != value)
				{
					m_schemaAction = value;
					switch (value)
					{
						case DropDownAction.Copy:
							CopySchema();
							break;
						case DropDownAction.Paste:
							PasteSchema();
							break;
						case DropDownAction.Save:
							SaveSchema();
							break;
						case DropDownAction.Choose:
							ChooseSchema();
							break;
					}
					// If the action throws, this reset is skipped and the field keeps the chosen
					// value, so choosing that same item again does nothing until another item is
					// picked.
					m_schemaAction = DropDownAction.Choose_action; ;
				}
			}

		}

		[DisplayName("Look And Feel")]
		[SRCategory("Settings")]
		[SRDescription("Choose action to perform with look and feel")]
		[Editor("System.Web.UI.Design.WebControls.GridViewActionListDropDownListEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
		public DropDownAction LookAndFeelAction
		{
			get
			{
				return m_lookAndFellAction;
			}
			set
			{
				if (m_lookAndFellAction != value)
				{
					// Same menu pattern as SchemaAction, dispatching to the look-and-feel methods.
					m_lookAndFellAction = value;
					switch (value)
					{
						case DropDownAction.Copy:
							CopyLookAndFeel();
							break;
						case DropDownAction.Paste:
							PasteLookAndFeel();
							break;
						case DropDownAction.Save:
							SaveLookAndFeel();
							break;
						case DropDownAction.Choose:
							ChooseLookAndFeel();
							break;
					}
					m_lookAndFellAction = DropDownAction.Choose_action; ;
				}
			}

		}


		/// <summary>
		/// Hidden from the property grid; it still shows in the smart tag through its
		/// DesignerActionPropertyItem as the search text box.
		/// </summary>
		[Browsable(false)]
		public string OnlineSearchPhrase
		{
			get
			{
				return this.sOnlineSearchPhrase;
			}
			set
			{
				sOnlineSearchPhrase = value;
			}
		}

		#endregion

		#region Methods called from Smart Tag
		[SRCategory("Documentation and Support Resource")]
		[SRDescription("Search ...")]
		public void Search()
		{
			// Create searching uri

			string url = "http://www.vendor-support.example";
			// An unset phrase encodes to null, and concatenating null adds nothing, so the search
			// runs with an empty term. Spaces encode as '+'.
			string phrase = HttpUtility.UrlEncode(this.OnlineSearchPhrase);
			// Each source adds its own path with the phrase; a value outside the three cases
			// leaves only the base address.
			switch (this.OnlineSearchSource)
			{
				case SearchSource.Forums:
					url += "/support/forums/search.aspx?search=";
                    url += phrase;
 					url += "&ForumID=14";
                    break;

				case SearchSource.KnowledgeBase:
					url += "/support/kb/grid/Default.aspx?search=";
                    url += phrase;
					break;

				case SearchSource.Syncfusion:
                    url += "/search/search.aspx?keyword=";
                    url += phrase;
					break;
			}

			// Starting a process with a web address opens it in the user's default browser.
			Process.Start(url);
		}

		[SRCategory("Documentation and Support Resource")]
		[SRDescription("Online Documentation")]
		public void ReadOnlineDocumentation()
		{
			string url = "http://help.vendor-support.example/User%20Interface/ASP.NET/Grid";

			Process.Start(url);
		}

		[SRCategory("Documentation and Support Resource")]
		[SRDescription("Go to Evaluation Center")]
		public void GoToEvaluationCenter()
		{
			string url = "http://www.vendor-support.example/support/evalcenter/default.aspx?cNode=878";
			Process.Start(url);
		}

		[SRCategory("Documentation and Support Resource")]
		[SRDescription("Go to Forums")]
		public void GoToForums()
		{
			string url = "http://vendor-support.example/support/forums/grid-aspnet";
			Process.Start(url);
		}

		
		[SRCategory("Settings")]
		[SRDescription("Adds/removes pager bar")]
		public void ShowHidePagerBar()
		{
			// One method toggles the bar. With no pager bar it offers to add one, otherwise it
			// offers to remove the existing one.
			if (this.grid.PagerBar == null)
			{
				DialogResult result = MessageBox.Show(
					"Confirm addition of a new PagerBar with default buttons. You can edit/delete " +
					"this bar later through the Grid Control's ButtonBars collection.",
					"Confirm PagerBar Addition",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (result == DialogResult.Yes)
				{
					PagerBar pb = new PagerBar();
					// Default buttons are added before the bar joins the collection.
					PagerBar.AddDefaultPagerBarButtons(pb);

					this.grid.ButtonBars.Add(pb);
				}
			}
			else
			{
				DialogResult result = MessageBox.Show(
					"Confirm deletion of the PagerBar. This will delete the PagerBar and any custom buttons " +
					"added to it.",
					"Confirm PagerBar Deletion",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (result == DialogResult.Yes)
					this.grid.ButtonBars.Remove(this.grid.PagerBar);
			}
            // Runs whether or not the user confirmed, telling the control designer that ButtonBars
            // may have changed. Find is case-sensitive here, so the name must match exactly.
            this.grid.ControlDesigner.NotifyChanges(TypeDescriptor.GetProperties(grid).Find("ButtonBars", false)); 
		}

		[SRCategory("Settings")]
		[SRDescription("Adds/removes navigation bar")]
		public void ShowHideNavigationBar()
		{
			if (this.grid.NavigatorBar == null)
			{
				DialogResult result = MessageBox.Show(
					"Confirm addition of a new NavigatorBar with default buttons. You can edit/delete " +
					"this bar later through the Grid Control's ButtonBars collection.",
					"Confirm NavigatorBar Addition",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (result == DialogResult.Yes)
				{
					NavigatorBar nb = new NavigatorBar();
					NavigatorBar.AddDefaultNavigatorBarButtons(nb);

					this.grid.ButtonBars.Add(nb);
				}
			}
			else
			{
				DialogResult result = MessageBox.Show(
					"Confirm deletion of the NavigatorBar. This will delete the NavigatorBar and any custom buttons " +
					"added to it.",
					"Confirm NavigatorBar Deletion",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);

				if (result == DialogResult.Yes)
					this.grid.ButtonBars.Remove(this.grid.NavigatorBar);
			}

			// Same notification as in ShowHidePagerBar.
			this.grid.ControlDesigner.NotifyChanges(TypeDescriptor.GetProperties(grid).Find("ButtonBars", false));
		}



		#region XML Schema Functions

		[SRCategory("Settings")]
		[SRDescription("Copies Schema")]
		public void CopySchema()
		{
			// The engine is serialized into memory and the resulting text is placed on the
			// clipboard, where PasteSchema reads it back as DataFormats.Text.
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			this.WriteSchema(xtw);
			Clipboard.SetDataObject(sw.ToString());
		}

		[SRCategory("Settings")]
		[SRDescription("Pastes Schema")]
		public void PasteSchema()
		{
			// The UI service is used only to report a missing clipboard; it may be null.
			IDataObject data = Clipboard.GetDataObject();
			IUIService formSvc = (IUIService)grid.ControlDesigner.GetService(typeof(IUIService));

			if (data.GetDataPresent(DataFormats.Text))
			{
				string sData = (string)data.GetData(DataFormats.Text);
				XmlTextReader xr = new XmlTextReader(new StringReader(sData));
				// With no resolver the parser does not fetch external resources such as DTDs named
				// in the pasted text.
				xr.XmlResolver = null;
				this.ApplySchema(xr, "the clipboard", "Engine Schema " + grid.ID);
				return;
			}

			// Reached only when the clipboard holds no text; the error is shown only if the
			// designer supplies an IUIService.
			string errorCaption = "No clipboard data found";
			if (formSvc != null)
				formSvc.ShowError(errorCaption);
		}

		[SRCategory("Settings")]
		[SRDescription("Saves Schema")]
		public void SaveSchema()
		{
			FileDialog fileDlg = new SaveFileDialog();
			// With AddExtension set, a name typed without an extension gets the extension of the
			// selected filter, .xml by default.
			fileDlg.AddExtension = true;
			fileDlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextWriter xtw = new XmlTextWriter(fileDlg.FileName, System.Text.Encoding.UTF8);
				this.WriteSchema(xtw);
				// Closing flushes the writer and releases the file.
				xtw.Close();
			}
		}

		[SRCategory("Settings")]
		[SRDescription("Choooses Schema")]
		public void ChooseSchema()
		{
			FileDialog fileDlg = new OpenFileDialog();
			fileDlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextReader xr = new XmlTextReader(fileDlg.FileName);
				xr.XmlResolver = null;
				// The bare file name appears in the confirmation prompt; the full path is not
				// shown.
				this.ApplySchema(xr, Path.GetFileName(fileDlg.FileName),
					"Engine Schema (" + Path.GetFileName(fileDlg.FileName) + ")");
				xr.Close();
			}
		}

		private void WriteSchema(XmlTextWriter xtw)
		{
			// The serializer is built for the runtime type of the engine at first use, so members
			// of a derived engine type are written. Later calls reuse it even if Engine has since
			// been replaced.
			if (this.xmlSerializer == null)
			{
				this.xmlSerializer = new XmlSerializer(this.grid.Engine.GetType());
			}
			
			this.xmlSerializer.Serialize(xtw, this.grid.Engine);
		}

		private void ApplySchema(XmlReader xr, string info, string undoDescription)
		{

            // The document is parsed before the user is asked, so malformed XML throws before any
            // confirmation appears and the grid is left untouched.
            GridEngine engine = GridEngine.CreateFromXml(xr);

			string message1 = "Do you want to inititialize the grouping control with the definition from " + info + "?\r\nYour existing settings will all be replaced.";
			DialogResult result = MessageBox.Show(message1, "Paste Engine Schema", MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes)
			{
				// Replaces the whole engine, so every existing grouping setting is lost; the
				// designer is then told that the control changed.
				this.grid.Engine = engine;
				this.grid.ControlDesigner.NotifyChanges();
			}
		}

		#endregion

		#region Grid Control Look and Feel Functions

		[SRCategory("Settings")]
		[SRDescription("Copies Look And Feel")]
		public void CopyLookAndFeel()
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter xtw = new XmlTextWriter(sw);
			// Uses the grid's own look-and-feel writer instead of the engine serializer, so only
			// appearance settings are copied.
			this.grid.WriteXmlLookAndFeel(xtw);
			Clipboard.SetDataObject(sw.ToString());
			xtw.Close();
		}

		[SRCategory("Settings")]
		[SRDescription("Pastes Look And Feel")]
		public void PasteLookAndFeel()
		{
			IDataObject data = Clipboard.GetDataObject();
			IUIService formSvc = (IUIService)grid.ControlDesigner.GetService(typeof(IUIService));

			if (data.GetDataPresent(DataFormats.Text))
			{
				string sData = (string)data.GetData(DataFormats.Text);
				XmlTextReader xr = new XmlTextReader(new StringReader(sData));
				xr.XmlResolver = null;
				// Same clipboard flow as PasteSchema, but the text is applied as look and feel.
				this.ApplyLookAndFeel(xr, "the clipboard", "Look and Feel " + grid.ID);
				return;
			}

			string errorCaption = "No clipboard data found";
			if (formSvc != null)
				formSvc.ShowError(errorCaption);
		}

		[SRCategory("Settings")]
		[SRDescription("Saves Look And Feel")]
		public void SaveLookAndFeel()
		{
			FileDialog fileDlg = new SaveFileDialog();
			fileDlg.AddExtension = true;
			fileDlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextWriter xtw = new XmlTextWriter(fileDlg.FileName, System.Text.Encoding.UTF8);
				this.grid.WriteXmlLookAndFeel(xtw);
				xtw.Close();
			}
		}

		[SRCategory("Settings")]
		[SRDescription("Choose Look And Feel")]
		public void ChooseLookAndFeel()
		{
			FileDialog fileDlg = new OpenFileDialog();
			fileDlg.Filter = "xml files (*.xml)|*.xml|All files (*.*)|*.*";

			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				XmlTextReader xr = new XmlTextReader(fileDlg.FileName);
				xr.XmlResolver = null;
				this.ApplyLookAndFeel(xr, Path.GetFileName(fileDlg.FileName),
					"Look and Feel  (" + Path.GetFileName(fileDlg.FileName) + ")");
				xr.Close();
			}
		}

		private void ApplyLookAndFeel(XmlReader xr, string info, string undoDescription)
		{
			// Unlike ApplySchema, the user confirms before parsing, so malformed XML fails only
			// after Yes.
			DialogResult result = MessageBox.Show("This will affect the look and feel without support for undoing changes. Do you want to continue?", "Lack of undo support warning.", MessageBoxButtons.YesNo);
			if (result == DialogResult.Yes)
			{
				GridGroupingLookAndFeel look = GridGroupingLookAndFeel.CreateFromXml(xr);
				// Settings are copied onto the existing grid instead of replacing its engine.
				look.ApplyTo(grid);
				this.grid.ControlDesigner.NotifyChanges();
			}
		}

		#endregion

		[SRCategory("Settings")]
		[SRDescription("Open Editor form")]
		private void OpenEditorForm()
		{
			using (EditorForm form = new EditorForm())
			{
				form.GridControl = this.grid;
				DialogResult res = form.ShowDialog();
				// Edits are kept only when the form closes with DialogResult.Yes; any other result
				// discards them.
				if (res == DialogResult.Yes)
					form.SaveChanges();
			}
		}

		#endregion

		#region Enums
		/// <summary>
		/// Defines online resource to search in
		/// </summary>
		public enum SearchSource
		{
			/// <summary>
			/// Sets search from the vendor's site
			/// </summary>
			Syncfusion = 0,
			/// <summary>
			/// Sets search from forums 
			/// </summary>
			Forums,
			/// <summary>
			/// Sets search from KB
			/// </summary>
			KnowledgeBase,
		}

		/// <summary>
		/// Defines options for look and feel and schema drop-downs
		/// </summary>
		public enum DropDownAction
		{
			/// <summary>
			/// Specifies option label
			/// </summary>
			Choose_action = 0,
			/// <summary>
			/// Specifies Copy action
			/// </summary>
			Copy,
			/// <summary>
			/// Specifies Paste action
			/// </summary>
			Paste,
			/// <summary>
			/// Specifies Save action
			/// </summary>
			Save,
			/// <summary>
			/// Specifies Choose action
			/// </summary>
			Choose,
		}

		#endregion

		#region SmartTag
		/// <summary>
		/// Each property or method item names its member by string and gives a category that must
		/// match a header text to appear under it. The true flag also lists a method as a designer
		/// verb. The copy, paste, save and choose methods are not listed themselves; they are
		/// reached through the two drop-down properties.
		/// </summary>
		public override DesignerActionItemCollection GetSortedActionItems()
		{
			return DesignerActionItems.Create(
				  
				new DesignerActionItem[]
					{
                        new DesignerActionHeaderItem("Behavior"),
                        new DesignerActionHeaderItem("Settings"),
                        new DesignerActionHeaderItem("Documentation and Support Resource"),
                        
						new DesignerActionPropertyItem("EnableEditing","Enable Editing","Behavior","Enables editing."),
						new DesignerActionPropertyItem("EnableAddNewRecord","Enable Adding New Record","Behavior","Enables Adding New Record."),
						new DesignerActionPropertyItem("EnableClientSideColumnResizing","Enable Client Side Column Resizing","Behavior","Enables Client Side Column Resizing."),
						new DesignerActionPropertyItem("EnableSortColumns","Enable Sort Columns","Behavior","Enables Sort Columns."),
						new DesignerActionPropertyItem("Columns","Build Columns","Behavior","Builds Columns."),
						new DesignerActionPropertyItem("DataSourceCachingMode","Data Source Caching Mode","Behavior","Data Source Caching Mode."),
						
						new DesignerActionMethodItem(this,"ShowHidePagerBar","Show/hide pager bar","Settings",true),
						new DesignerActionMethodItem(this,"ShowHideNavigationBar","Show/hide navigation bar","Settings",true),
						new DesignerActionPropertyItem("SchemaAction", "Schema", "Settings","Choose action to perform with Schema"),
						new DesignerActionPropertyItem("LookAndFeelAction", "Look and Feel", "Settings","Choose action to perform with look and feel"),
						
						new DesignerActionMethodItem(this,"OpenEditorForm","Editor form","Settings",true),
						
						new DesignerActionMethodItem(this,"ReadOnlineDocumentation","Online Documentation","Documentation and Support Resource",true),
						new DesignerActionMethodItem(this,"GoToForums","Forums Support","Documentation and Support Resource",true),
						
						new DesignerActionPropertyItem("OnlineSearchSource", "Search :", "Documentation and Support Resource",string.Empty),
						new DesignerActionPropertyItem("OnlineSearchPhrase", string.Empty, "Documentation and Support Resource",string.Empty),
						new DesignerActionMethodItem(this,"Search","Search ...","Documentation and Support Resource",true)
					});
				

				
		}

		#endregion
	}
}

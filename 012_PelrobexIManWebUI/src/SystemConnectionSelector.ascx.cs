/*
 * User control for picking a system connector and, when the connector supports versioning, one of
 * its versions. At Init it loads the connector set for the current user's culture from the
 * session's designer manager. Binding selects the assigned assembly and falls back to the first
 * connector by name when none is assigned or found, then lists that connector's versions. The
 * connectors are sorted by name once per instance, and that one list feeds the drop-down items,
 * the Assemblies keys and the client-side array. At pre-render a SystemSelector script is started
 * with the control ids, the assigned version and the auth button ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Pelrobex.Connectors;
using Pelrobex.Membership;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Controls;

namespace Pelrobex.IManWebUI
{
    public partial class SystemConnectionSelector : UserControl
    {
        private const string SCRIPT_FILE = "SystemConnectionSelector.js";

        private string _selectedAssembly;
        private string _selectedVersion;
        private bool _tableFormatting;
        private ConnectorFactoryInstance _connectorFactory;
        private List<Connector> _sortedConnectors;

        protected void Page_Init(object sender, EventArgs e)
        {
            // This has to run first, because binding and pre-render both read _connectorFactory.
            _connectorFactory = HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(MembershipHelper.CurrentUserCulture().Name);
            DataBinding += SystemConnectionSelector_DataBinding;
        }

        private void SystemConnectionSelector_DataBinding(object sender, EventArgs e)
        {
            Connector connector = null;
            if (string.IsNullOrEmpty(_selectedAssembly) == false)
            {
                // A name that is not found gives null, which leads to the fallback below.
                connector = _connectorFactory.GetConnector(_selectedAssembly);
            }

            // The count check keeps SortedConnectors[0] from throwing on an empty set. With no
            // connectors, connector stays null and the drop-down is bound with nothing selected.
            if (connector == null && _connectorFactory.Connectors.Count > 0) //get the first connector
            {
                connector = SortedConnectors[0];
            }

            BindSystemType(connector);

            // The comparison is false for a null connector, so no versions are listed.
            if (connector?.SupportsVersioning == true)
            {
                foreach (var version in connector.Versions)
                {
                    // Each item shows the description when there is one, otherwise the version
                    // string; the value is always the version.
                    VersionListBox.Items.Add(new ListItem(string.IsNullOrEmpty(version.Description) ? version.Version : version.Description, version.Version));
                }
                SetSelectedIndex();
            }
        }

        private void SetSelectedIndex()
        {
            // Selects the first item whose value equals the assigned version. If none matches, the
            // list's selection is left unchanged.
            for (int i = 0; i < VersionListBox.Items.Count; i++)
            {
                if (VersionListBox.Items[i].Value == _selectedVersion)
                {
                    VersionListBox.SelectedIndex = i;
                    return;
                }
            }
        }

        public string SelectedAssembly
        {
            // Returns the posted drop-down value; the setter only feeds the next binding.
            get { return SystemTypeDD.SelectedValue; }
            set { _selectedAssembly = value; }
        }

        public string SelectedVersion
        {
            get { return VersionListBox.SelectedValue; }
            set { _selectedVersion = value; }
        }

        public bool TableFormatting //They want HTML output table like rows
        {
            get { return _tableFormatting; }
            set { _tableFormatting = value; }
        }

        public string AuthBtnClientID { get; set; }
        public string AuthBtnUnqiueID { get; set; }

        protected string OpenFormatting()
        {
            return TableFormatting ? "<tr><td>" : "<p>";
        }

        protected string MiddleFormatting()
        {
            return TableFormatting ? "</td><td>" : string.Empty;
        }

        protected string CloseFormatting()
        {
            return TableFormatting ? "</td></tr>" : "</p>";
        }

        /// <summary>The drop-down's keys (each connector's assembly name), in its order.</summary>
        public IEnumerable<string> Assemblies => SortedConnectors.Select(c => c.ShortenedAssemblyName);

        protected IList<Connector> SystemTypes()
        {
            return SortedConnectors;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            RegisterScript();
        }

        private void RegisterScript()
        {
            // The array is built from the same sorted list as the drop-down, so client and server
            // see connectors in the same order.
            ScriptManagerUtils.RegisterArrayDeclaration(Page, "loadedConnectors", SortedConnectors.ToArray(), true);
            Pelrobex.IManWebUI.Controls.ScriptUtils.RegisterClientScript(this, "/SystemConnectionSelector.js", true);

            // This passes the version assigned before binding, not the posted selection.
            var onLoadScript = "var systemSelector = new SystemSelector('" + SystemTypeDD.ClientID + "', '" + VersionListBox.ClientID + "', '" + SystemConnectorVersionCommentLabel.ClientID + "', '" + _selectedVersion + "', '" + AuthBtnClientID + "', '" + AuthBtnUnqiueID + "');";
            var key = "SystemSelectorStartup";

            ScriptManager.RegisterStartupScript(this, typeof(HttpAuthenticationSelector), key, onLoadScript, true);
        }

        private List<Connector> SortedConnectors
        {
            get
            {
                // Built on first use and cached for this control instance, ordered by
                // ConnectorName.
                return _sortedConnectors ?? (_sortedConnectors = _connectorFactory.Connectors.OrderBy(i => i.ConnectorName).ToList());
            }
        }

        private void BindSystemType(Connector connector)
        {
            SystemTypeDD.DataBind();
            // With no connector, the drop-down keeps its default selection after binding.
            if (connector != null)
                ControlHelperFunctions.SetDropDownSelectedItem(SystemTypeDD, connector.ShortenedAssemblyName);
        }
    }
}

/*
 * Builds and caches the Syncfusion symbol palettes shown in the designer's palette bar, and maps a
 * transform definition back to the palette node that draws it. OpenPalette loads each palette once
 * from an embedded .edp resource. It then tags every built-in node with a NodeTag holding its
 * transform type and subtype, trims or rebuilds some palettes, and stores the result in a static
 * dictionary shared by every instance. Reader and connector palettes receive nodes for the custom
 * connectors that the session's designer manager reports for the current user's culture; each is
 * drawn at 48 by 48 with a blue shadow when licensed or a red shadow when not.
 * PaletteNodeByTransformType and GetConnectorFromPalette read nodes from those cached palettes, so
 * trimming done at load time shapes what they can return. The static IsTask helper normalizes a
 * node name by substring match against the known node and file names, then tests it against the
 * five task names.
 */
namespace Pelrobex.IManWebUI
{
    #region Using Directives

    using Pelrobex.Utils;
    using Pelrobex.Utils.Lic;

    using Syncfusion.Web.UI.WebControls.Diagram;
    using Syncfusion.Windows.Forms.Diagram;

    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using static Pelrobex.IManWebUI.Resources.IManAdmin;
    using Pelrobex.JobDefinition;
    using Pelrobex.Resources;

    #endregion

    /// <summary>
    /// A utility class that deals with Syncfusion palettes. Some pale magic occurs to add the rich functionality needed by Dataconductor Studio to these palettes.
    /// </summary>
    public class PaletteUtil
    {
        #region Constants and Fields

        /// <summary>
        /// </summary>
        private const string PALETTE_TRANSFORM_FILE = "DesignPalette.edp";

        /// <summary>
        /// </summary>
        private const string PALETTE_READER_FILE = "ReaderPalette.edp";

        /// <summary>
        /// </summary>
        private const string PALETTE_WRITER_FILE = "WriterPalette.edp";

        /// <summary>
        /// </summary>
        private const string PALETTE_CONNECTOR_FILE = "ConnectorPalette.edp";

        /// <summary>
        /// </summary>
        private const string PALETTE_TASK_FILE = "TaskPalette.edp";

        // Use 'Contains' rather than '=='

        // readers
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_CSV = "CSV Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_DB = "DB Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_EXCEL = "Excel Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_FIX_WIDTH = "Fixed Width Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_JSON = "JSON Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_XML = "XML Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_SAGE_CRM = "Sage CRM Reader";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_READ_CUSTOM_READER = "CUSTOM_READER";

        // Transforms
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_TRANSLATE = "Translate";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_HEIRARCHY = "Hierarchy";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_FLATTEN = "Flatten";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_MAP = "Map";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SORT = "Sort";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_FILTER = "Filter";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_AGG = "Aggregate";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_GENERATE = "Generate";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_CONNECTOR = "Connector";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGE_200 = "Sage 200";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGE_300 = "Sage 300";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGE_CRM = "Sage CRM";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SALESFORCE = "Salesforce";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_CYBERSOURCE = "Cybersource";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGEPAY = "SagePay";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGE_50 = "Sage 50";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_SAGE_X3 = "Sage X3";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_TFM_CUSTOM_CONNECTOR = "CUSTOM_CONNECTOR";

        // Writers
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_CSV = "CSV Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_DB = "DB Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_EXCEL = "Excel Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_FIX_WIDTH = "Fixed Width Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_FORM_URL = "Form URL Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_JSON = "JSON Writer";
        /// <summary>
        /// </summary>
        private const string PALETTE_NODE_WRITE_XML = "XML Writer";

        // Non-Data

        /// <summary>
        /// The palette_node_non_data_ ftp.
        /// </summary>
        private const string PALETTE_NODE_NON_DATA_FTP = "FTP Task";
        /// <summary>
        /// The palette_node_non_data_ file.
        /// </summary>
        private const string PALETTE_NODE_NON_DATA_FILE = "File Task";

        /// <summary>
        /// The palette_node_non_data_ email.
        /// </summary>
        private const string PALETTE_NODE_NON_DATA_EMAIL = "Email Task";

        /// <summary>
        /// The palette_node_non_data_ script.
        /// </summary>
        private const string PALETTE_NODE_NON_DATA_SCRIPT = "Script Task";

        /// <summary>
        /// The palette_node_non_data_ process.
        /// </summary>
        private const string PALETTE_NODE_NON_DATA_PROCESS = "Process Task";

        /// <summary>
        /// The unkwown transform bitmap rsrc.
        /// </summary>
        private const string UNKWNOWN_TRANSFORM_BITMAP_RSRC = "unkwowntransform.bmp";

        /// <summary>
        /// The _palettes
        /// </summary>
        private static readonly Dictionary<string, SymbolPalette> _palettes = new Dictionary<string, SymbolPalette>();

        /// <summary>
        /// The _license.
        /// </summary>
        private LicenseProvider _license;

        #endregion

        // ************************** Statics **************************
        #region Public Methods

        /// <summary>
        /// Determines whether the specified node name is a task.
        /// </summary>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>
        /// <c>true</c> if the specified node name is a task; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsTask(string nodeName)
        {
            // Reduces a display name such as "FTP Task 3" to its base key "FTP Task" so the exact
            // comparisons below can match. nodeName must not be null, because NodeTypeFromName
            // calls Contains on it.
            nodeName = NodeTypeFromName(nodeName);
            // Only the five non-data task names count. A name containing no known key, such as
            // "FTP", comes back unchanged from NodeTypeFromName and fails every comparison, so the
            // result is false.
            return nodeName == PALETTE_NODE_NON_DATA_FTP || nodeName == PALETTE_NODE_NON_DATA_FILE || nodeName == PALETTE_NODE_NON_DATA_EMAIL || nodeName == PALETTE_NODE_NON_DATA_SCRIPT
                   || nodeName == PALETTE_NODE_NON_DATA_PROCESS;
        }

        #endregion

        // ***************************************************

        // Instance Methods

        #region Methods

        /// <summary>
        /// The load palette bar.
        /// </summary>
        /// <param name="paletteBar">
        /// The palette bar.
        /// </param>
        public void LoadPaletteBar(PaletteGroupBar paletteBar)
        {
            // Each call passes the bar the cached palette object from OpenPalette, so the first
            // call here also pays for loading and tagging all five palettes. The groups are added
            // in this order: design transforms, readers, connectors, writers, then tasks.
            paletteBar.AddPalette(OpenPalette(PALETTE_TRANSFORM_FILE));
            paletteBar.AddPalette(OpenPalette(PALETTE_READER_FILE));
            paletteBar.AddPalette(OpenPalette(PALETTE_CONNECTOR_FILE));
            paletteBar.AddPalette(OpenPalette(PALETTE_WRITER_FILE));
            paletteBar.AddPalette(OpenPalette(PALETTE_TASK_FILE));
        }

        /// <summary>
        /// Gets the connector from palette.
        /// </summary>
        /// <returns></returns>
        public Line GetConnectorFromPalette()
        {
            // Looks the link tool up by name in the transform palette. The as cast yields null
            // instead of throwing if that node is not a Line.
            return OpenPalette(PALETTE_TRANSFORM_FILE).Nodes[PALETTE_NODE_TFM_CONNECTOR] as Line;
        }

        /// <summary>
        /// Palettes the node by transform type.
        /// </summary>
        /// <param name="tfmDef">The transform definition</param>
        /// <returns>Palette node</returns>
        public BitmapNode PaletteNodeByTransformType(TransformDefinition tfmDef)
        {
            // Starts from the transform palette, which serves the plain transform cases below. The
            // reader, writer, connector and task cases replace it with their own palette before
            // looking up the node.
            SymbolPalette palette = OpenPalette(PALETTE_TRANSFORM_FILE);

            TransformTypes transformType = tfmDef.TransformType;
            // The subtype is only interpreted for reads and writes, where it is cast to
            // eInputReaderType or eOutputWriterType; every other transform type ignores it.
            int subType = tfmDef.TransformSubType;

            switch (transformType)
            {
                case TransformTypes.eRead:
                    palette = OpenPalette(PALETTE_READER_FILE);
                    // Each built-in reader subtype maps to the node named by its constant; a
                    // subtype with no case here falls to the default and returns null.
                    switch ((eInputReaderType)subType)
                    {
                        case eInputReaderType.eCSVReader:
                            return palette.Nodes[PALETTE_NODE_READ_CSV] as BitmapNode;
                        case eInputReaderType.eDBReader:
                            return palette.Nodes[PALETTE_NODE_READ_DB] as BitmapNode;
                        case eInputReaderType.eXLReader:
                            return palette.Nodes[PALETTE_NODE_READ_EXCEL] as BitmapNode;
                        case eInputReaderType.eFixedLengthReader:
                            return palette.Nodes[PALETTE_NODE_READ_FIX_WIDTH] as BitmapNode;
                        case eInputReaderType.eJSONReader:
                            return palette.Nodes[PALETTE_NODE_READ_JSON] as BitmapNode;
                        case eInputReaderType.eXMLReader:
                            return palette.Nodes[PALETTE_NODE_READ_XML] as BitmapNode;
                        case eInputReaderType.eSageCRMReader:
                            return palette.Nodes[PALETTE_NODE_READ_SAGE_CRM] as BitmapNode;
                        case eInputReaderType.eCustomReader:
                            // Custom connector
                            string assemblyName = tfmDef.Options.GetProperty<string>(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);
                            // A custom reader gets a freshly built node from LoadBitmapNode rather
                            // than one of the palette's own nodes, keyed by the assembly name
                            // stored in the transform's options. If no loaded connector has that
                            // assembly name, the result is the unknown-transform node.
                            return LoadBitmapNode((BitmapNode)palette.Nodes[0], assemblyName, true);
                        default:
                            // Unrecognized reader subtypes give null, as do unrecognized writer
                            // subtypes in the next switch.
                            return null;
                    }

                case TransformTypes.eWrite:
                    palette = OpenPalette(PALETTE_WRITER_FILE);

                    // Writer subtypes map one-to-one onto the seven writer node names.
                    switch ((eOutputWriterType)subType)
                    {
                        case eOutputWriterType.eCSVWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_CSV] as BitmapNode;
                        case eOutputWriterType.eDBWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_DB] as BitmapNode;
                        case eOutputWriterType.eFixedLengthWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_FIX_WIDTH] as BitmapNode;
                        case eOutputWriterType.eJSONWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_JSON] as BitmapNode;
                        case eOutputWriterType.eXMLWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_XML] as BitmapNode;
                        case eOutputWriterType.eXLWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_EXCEL] as BitmapNode;
                        case eOutputWriterType.eFormURLWriter:
                            return palette.Nodes[PALETTE_NODE_WRITE_FORM_URL] as BitmapNode;
                        default:
                            return null;
                    }

                // These plain transforms are read from the transform palette opened at the top of
                // the method.
                case TransformTypes.eTranslate:
                    return palette.Nodes[PALETTE_NODE_TFM_TRANSLATE] as BitmapNode;

                case TransformTypes.eAggregate:
                    return palette.Nodes[PALETTE_NODE_TFM_AGG] as BitmapNode;
                case TransformTypes.eFilter:
                    return palette.Nodes[PALETTE_NODE_TFM_FILTER] as BitmapNode;
                case TransformTypes.eFlatten:
                    return palette.Nodes[PALETTE_NODE_TFM_FLATTEN] as BitmapNode;
                case TransformTypes.eGenerate:
                    return palette.Nodes[PALETTE_NODE_TFM_GENERATE] as BitmapNode;
                case TransformTypes.eHeirarchy:
                    return palette.Nodes[PALETTE_NODE_TFM_HEIRARCHY] as BitmapNode;
                case TransformTypes.eMap:
                    return palette.Nodes[PALETTE_NODE_TFM_MAP] as BitmapNode;
                case TransformTypes.eSort:
                    return palette.Nodes[PALETTE_NODE_TFM_SORT] as BitmapNode;
                case TransformTypes.eSageAccpac:
                    // After OpenPalette, the connector palette holds only custom connector nodes
                    // named by each connector's PrettifiedName. These named lookups therefore find
                    // a node only when a loaded connector carries exactly that name.
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGE_300] as BitmapNode;
                case TransformTypes.eSage200:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGE_200] as BitmapNode;
                case TransformTypes.eSalesForce:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SALESFORCE] as BitmapNode;
                case TransformTypes.eCybersource:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_CYBERSOURCE] as BitmapNode;
                case TransformTypes.eSagePay:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGEPAY] as BitmapNode;
                case TransformTypes.eSage50:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGE_50] as BitmapNode;
                case TransformTypes.eSageCRM:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGE_CRM] as BitmapNode;
                case TransformTypes.eSageX3:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    return palette.Nodes[PALETTE_NODE_TFM_SAGE_X3] as BitmapNode;

                case TransformTypes.eCustomConnector:
                    palette = OpenPalette(PALETTE_CONNECTOR_FILE);
                    string assemblyName1 = tfmDef.Options.GetProperty<string>(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT);
                    // Follows the same custom-node path as the reader case but with isReader
                    // false, so LoadBitmapNode uses the connector bitmap and tags the node as
                    // eCustomConnector.
                    return LoadBitmapNode((BitmapNode)palette.Nodes[0], assemblyName1, false);

                case TransformTypes.eTaskScript:
                    // Task types come from the task palette, which OpenPalette caches with only
                    // its tags added.
                    palette = OpenPalette(PALETTE_TASK_FILE);
                    return palette.Nodes[PALETTE_NODE_NON_DATA_SCRIPT] as BitmapNode;
                case TransformTypes.eTaskEmail:
                    palette = OpenPalette(PALETTE_TASK_FILE);
                    return palette.Nodes[PALETTE_NODE_NON_DATA_EMAIL] as BitmapNode;
                case TransformTypes.eTaskExecute:
                    palette = OpenPalette(PALETTE_TASK_FILE);
                    return palette.Nodes[PALETTE_NODE_NON_DATA_PROCESS] as BitmapNode;
                case TransformTypes.eTaskFileSystem:
                    palette = OpenPalette(PALETTE_TASK_FILE);
                    return palette.Nodes[PALETTE_NODE_NON_DATA_FILE] as BitmapNode;
                case TransformTypes.eTaskFTP:
                    palette = OpenPalette(PALETTE_TASK_FILE);
                    return palette.Nodes[PALETTE_NODE_NON_DATA_FTP] as BitmapNode;
            }

            // Reached for any transform type not listed in the switch.
            return null;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The node type from name.
        /// </summary>
        /// <param name="nodeType">
        /// The node type.
        /// </param>
        /// <returns>
        /// The node type from name.
        /// </returns>
        private static string NodeTypeFromName(string nodeType)
        {
            // Holds every key a node name may contain, and is rebuilt on each call. The custom
            // reader and custom connector names are not in it, so names built on those come back
            // unchanged.
            string[] loadKeywords =
            {
               PALETTE_TRANSFORM_FILE, PALETTE_READER_FILE, PALETTE_WRITER_FILE, PALETTE_CONNECTOR_FILE, PALETTE_TASK_FILE,
               PALETTE_NODE_READ_CSV, PALETTE_NODE_READ_DB, PALETTE_NODE_READ_EXCEL, PALETTE_NODE_READ_FIX_WIDTH, PALETTE_NODE_READ_JSON, PALETTE_NODE_READ_XML, PALETTE_NODE_READ_SAGE_CRM,
               PALETTE_NODE_TFM_TRANSLATE, PALETTE_NODE_TFM_HEIRARCHY, PALETTE_NODE_TFM_FLATTEN, PALETTE_NODE_TFM_MAP, PALETTE_NODE_TFM_SORT, PALETTE_NODE_TFM_FILTER, PALETTE_NODE_TFM_AGG, 
               PALETTE_NODE_TFM_GENERATE, PALETTE_NODE_TFM_CONNECTOR, PALETTE_NODE_TFM_SAGE_200, PALETTE_NODE_TFM_SAGE_300, PALETTE_NODE_TFM_SAGE_CRM, PALETTE_NODE_TFM_SALESFORCE, 
               PALETTE_NODE_TFM_CYBERSOURCE, PALETTE_NODE_TFM_SAGEPAY, PALETTE_NODE_TFM_SAGE_50, PALETTE_NODE_TFM_SAGE_X3, 
               PALETTE_NODE_WRITE_CSV, PALETTE_NODE_WRITE_DB, PALETTE_NODE_WRITE_EXCEL, PALETTE_NODE_WRITE_FIX_WIDTH, PALETTE_NODE_WRITE_FORM_URL, PALETTE_NODE_WRITE_JSON, PALETTE_NODE_WRITE_XML,
               PALETTE_NODE_NON_DATA_FTP, PALETTE_NODE_NON_DATA_FILE, PALETTE_NODE_NON_DATA_EMAIL, PALETTE_NODE_NON_DATA_SCRIPT, PALETTE_NODE_NON_DATA_PROCESS
            };
            // Keys are tried in array order and the first one contained in nodeType wins, so order
            // decides overlaps. "Sort by Map" returns "Map" because Map is listed before Sort.
            // "Sage CRM Reader 1" returns "Sage CRM Reader" because readers come before the Sage
            // CRM connector name. GetUpperBound(0) is Length minus one, so the inclusive loop
            // covers every key.
            for (int k = 0; k <= loadKeywords.GetUpperBound(0); k++)
            {
                string key = loadKeywords[k];
                // string.Contains is ordinal and case-sensitive, so "csv reader" matches no key
                // and is returned as given; a null nodeType throws here.
                if (nodeType.Contains(key))
                {
                    return key;
                }
            }

            // When no key is found, the input is returned unchanged, which lets callers still
            // compare it exactly.
            return nodeType;
        }

        /// <summary>
        /// The open palette.
        /// </summary>
        /// <param name="paletteFile">
        /// The palette file.
        /// </param>
        /// <returns>
        /// The open palette.
        /// </returns>
        private SymbolPalette OpenPalette(string paletteFile)
        {
            // Each palette file is loaded once and then reused. The dictionary is static, so every
            // PaletteUtil instance and every session share the same palette objects, including
            // custom connector nodes built from whichever session loaded them first.
            if (!_palettes.ContainsKey(paletteFile))
            {
                // Reads the embedded .edp resource from this class's assembly and parses it into a
                // palette.
                SymbolPalette palette = PaletteUtils.GetPaletteFromStream(ResourceHelper.GetEmbeddedResource(paletteFile, GetType().Assembly));
                // Tagging runs before the per-file changes below, so the nodes later added by
                // LoadCustomConnectors keep the tags LoadBitmapNode gives them rather than the
                // generic ones from this pass.
                AddTagsToPalette(palette);
                switch (paletteFile)
                {
                    case PALETTE_TRANSFORM_FILE:
                        // Only the transform palette gets a display name from the IManAdmin
                        // resources; the others keep whatever name loading gave them.
                        palette.Name = Resources.IManAdmin.DESIGN_TFM_PALETTE_NAME;
                        // The Generate node is dropped from the design palette before it is
                        // cached.
                        palette.RemoveChild(palette.Nodes[PALETTE_NODE_TFM_GENERATE]);
                        break;
                    case PALETTE_READER_FILE:
                        // Sage CRM Reader is dropped, then custom readers are appended after the
                        // remaining built-in readers in PrettifiedName order.
                        palette.RemoveChild(palette.Nodes[PALETTE_NODE_READ_SAGE_CRM]);
                        LoadCustomConnectors(palette, true);
                        break;
                    case PALETTE_CONNECTOR_FILE:
                        // Removes from the front until the count reaches zero, so every built-in
                        // node from the connector file is discarded and the palette ends up
                        // holding only custom connectors. Always taking index 0 keeps the loop
                        // correct as the collection shifts after each removal.
                        while (palette.Nodes.Count > 0)
                        {
                            palette.RemoveChild(palette.Nodes[0]);
                        }

                        LoadCustomConnectors(palette, false);
                        break;
                }

                // Writer and task palettes reach this point with only their tags added.
                _palettes.Add(paletteFile, palette);
            }

            // Returns the cached instance itself, so changes a caller makes to it persist for
            // later callers.
            return _palettes[paletteFile];
        }

        /// <summary>
        /// The remove unlicensed items from pallette.
        /// </summary>
        /// <param name="paletteFile">
        /// The palette file.
        /// </param>
        /// <param name="palette">
        /// The palette.
        /// </param>
        private void RemoveUnlicensedItemsFromPallette(string paletteFile, SymbolPalette palette)
        {
            if (paletteFile == PALETTE_TRANSFORM_FILE)
            {
                palette.RemoveChild(palette.Nodes[PALETTE_NODE_TFM_GENERATE]);
            }

            // The license provider is taken from the session only while _license is still null, so
            // the first non-null provider seen is kept for this instance.
            if ((_license == null) && (HttpSessionHelper.LicenseProvider != null))
            {
                _license = HttpSessionHelper.LicenseProvider;
            }

            if ((_license == null) || !_license.IsActivated)
            {
                return;
            }
        }

        /// <summary>
        /// Sets to enabled.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void SetToEnabled(Node node)
        {
            // The cast throws InvalidCastException for a node that is not a BitmapNode. A null
            // node passes the cast and reaches the null check in the other overload.
            SetToEnabled((BitmapNode)node);
        }

        /// <summary>
        /// Sets to enabled.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void SetToEnabled(BitmapNode node)
        {
            // Checks that node is not null before any style is touched.
            ExceptionExtensions.Check<ArgumentNullException>(node != null, "node");
            // The enabled look is a visible shadow in the colour #31a2d9. The outline colour is
            // left as it was, unlike the disabled look.
            node.ShadowStyle.ForeColor = ColorTranslator.FromHtml("#31a2d9");
            node.ShadowStyle.Visible = true;
            setShadowOffset(node);
        }

        /// <summary>
        /// Sets to disabled.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void SetToDisabled(BitmapNode node)
        {
            ExceptionExtensions.Check<ArgumentNullException>(node != null, "node");
            // Disabled nodes get a gray outline and a red shadow. LoadBitmapNode applies this look
            // to custom connectors whose IsLicensed is false.
            node.LineStyle.LineColor = Color.Gray;
            node.ShadowStyle.ForeColor = Color.Red;
            node.ShadowStyle.Visible = true;
            setShadowOffset(node);
        }

        /// <summary>
        /// Sets the shadow offset.
        /// </summary>
        /// <param name="node">The node.</param>
        private static void setShadowOffset(BitmapNode node)
        {
            // Both shadow states share this 4 by 4 offset, so enabled and disabled nodes differ
            // only in shadow colour and the disabled gray outline.
            node.ShadowStyle.OffsetX = 4;
            node.ShadowStyle.OffsetY = 4;
        }

        /// <summary>
        /// The load custom connectors.
        /// </summary>
        /// <param name="palette">
        /// The palette.
        /// </param>
        private static void LoadCustomConnectors(SymbolPalette palette, bool isReader)
        {
            // Asks the session's designer manager for the metadata instance of the current user's
            // culture, and sorts its connectors by PrettifiedName so they are appended in that
            // order.
            List<Pelrobex.Connectors.Connector> connectors = HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(Pelrobex.Membership.MembershipHelper.CurrentUserCulture().Name)
                                                                               .Connectors.
                                                                               OrderBy(i => i.PrettifiedName).ToList();
            foreach (Pelrobex.Connectors.Connector connector in connectors)
            {
                // A connector that supports both roles appears in both the reader and the
                // connector palette; one supporting neither is skipped.
                if ((isReader && connector.SupportsReader) || (!isReader && connector.SupportsConnector))
                {
                    // Builds the node by looking the connector up again by its
                    // ShortenedAssemblyName, which also becomes the assembly name stored in the
                    // node's tag.
                    BitmapNode node = LoadBitmapNode(null, connector.ShortenedAssemblyName, isReader);
                    // Appended after any nodes already in the palette, so built-in readers stay
                    // ahead of custom ones.
                    palette.AppendChild(node);
                }
            }
        }

        /// <summary>
        /// The load bitmap node.
        /// </summary>
        /// <param name="template">
        /// The template.
        /// </param>
        /// <param name="assemblyName">
        /// The assembly name.
        /// </param>
        /// <param name="isReader">
        /// If set to <c>true</c> is a reader.
        /// </param>
        /// <returns>
        /// The load bitmap node.
        /// </returns>
        private static BitmapNode LoadBitmapNode(BitmapNode template, string assemblyName, bool isReader)
        {
            // Set on both branches below, so the method never returns null.
            BitmapNode node = null;

            // Resolves the connector by assembly name from the same culture-specific metadata
            // instance that LoadCustomConnectors enumerates.
            Pelrobex.Connectors.Connector connector = (HttpSessionHelper.DesignerManager.MetaPresenterService.GetLoadedInstance(Pelrobex.Membership.MembershipHelper.CurrentUserCulture().Name)
                                                                          .GetConnector(assemblyName));
            if (connector != null)
            {
                // The reader or connector bitmap is scaled to 48 by 48 pixels, whatever its source
                // size.
                node = new BitmapNode(new Bitmap(isReader ? connector.ReaderBitMap : connector.ConnectorBitMap, new Size(48, 48)));
                node.Name = connector.PrettifiedName;
                if (isReader)
                {
                    // Reader nodes carry the eCustomReader subtype plus the assembly name. This is
                    // the same key PaletteNodeByTransformType passes back in from the transform
                    // options when it rebuilds the node.
                    node.Tag = new NodeTag(TransformTypes.eRead, string.Empty, (int)eInputReaderType.eCustomReader, assemblyName);
                }
                else
                {
                    // Connector nodes use the NodeTag overload without a subtype, passing only the
                    // type, an empty string and the assembly name.
                    node.Tag = new NodeTag(TransformTypes.eCustomConnector, string.Empty, assemblyName);
                }

                // The license state only changes the styling; unlicensed connectors are still
                // built and added to the palette.
                if (connector.IsLicensed)
                {
                    PaletteUtil.SetToEnabled(node);
                }
                else
                {
                    PaletteUtil.SetToDisabled(node);
                }
            }
            else
            {
                // Pass temporary state
                node = new BitmapNode(new Bitmap(ResourceHelper.GetEmbeddedResource(UNKWNOWN_TRANSFORM_BITMAP_RSRC, typeof(PaletteUtil).Assembly)));
                // When no loaded connector matches, the node uses the unknown-transform bitmap and
                // resource name, and gets neither the enabled nor the disabled styling.
                node.Name = Resources.IManAdmin.TRANSFORM_UNKNOWN_NAME;
                node.Tag = new NodeTag(true);
            }

            return node;
        }

        /// <summary>
        /// The add tags to palette.
        /// </summary>
        /// <param name="palette">
        /// The palette.
        /// </param>
        private static void AddTagsToPalette(SymbolPalette palette)
        {
            // Tags every node the .edp file brought in; nodes whose names match no case in
            // AddTagToPaletteNode keep their existing tag.
            foreach (Node node in palette.Nodes)
            {
                AddTagToPaletteNode(palette.Name, node);
            }
        }

        /// <summary>
        /// The add tag to palette node.
        /// </summary>
        /// <param name="paletteName">
        /// The palette name.
        /// </param>
        /// <param name="node">
        /// The node.
        /// </param>
        private static void AddTagToPaletteNode(string paletteName, Node node)
        {
            // Switch on name.
            switch (node.Name)
            {
                // Input Reader
                case PALETTE_NODE_READ_CSV:
                    // Names are matched exactly here, unlike in NodeTypeFromName, so a node named
                    // "CSV Reader 2" gets no tag. Readers and writers store their enum value as
                    // the subtype; every other type stores 0.
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eCSVReader);
                    break;
                case PALETTE_NODE_READ_DB:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eDBReader);
                    break;
                case PALETTE_NODE_READ_EXCEL:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eXLReader);
                    break;
                case PALETTE_NODE_READ_FIX_WIDTH:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eFixedLengthReader);
                    break;
                case PALETTE_NODE_READ_JSON:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eJSONReader);
                    break;
                case PALETTE_NODE_READ_XML:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eXMLReader);
                    break;
                case PALETTE_NODE_READ_SAGE_CRM:
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eSageCRMReader);
                    break;
                case PALETTE_NODE_READ_CUSTOM_READER:
                    // The CUSTOM_READER name is tagged with the eCustomReader subtype but, unlike
                    // the reader nodes LoadBitmapNode builds, without an assembly name.
                    AddTagToNode(node, TransformTypes.eRead, (int)eInputReaderType.eCustomReader);
                    break;

                // Output Writer
                case PALETTE_NODE_WRITE_CSV:
                    // Writers mirror the readers, using eWrite and an eOutputWriterType subtype.
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eCSVWriter);
                    break;
                case PALETTE_NODE_WRITE_DB:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eDBWriter);
                    break;
                case PALETTE_NODE_WRITE_FIX_WIDTH:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eFixedLengthWriter);
                    break;
                case PALETTE_NODE_WRITE_FORM_URL:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eFormURLWriter);
                    break;
                case PALETTE_NODE_WRITE_JSON:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eJSONWriter);
                    break;
                case PALETTE_NODE_WRITE_XML:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eXMLWriter);
                    break;
                case PALETTE_NODE_WRITE_EXCEL:
                    AddTagToNode(node, TransformTypes.eWrite, (int)eOutputWriterType.eXLWriter);
                    break;

                // Transforms
                case PALETTE_NODE_TFM_TRANSLATE:
                    // Plain transforms have no variants, so their subtype is 0.
                    AddTagToNode(node, TransformTypes.eTranslate, 0);
                    break;
                case PALETTE_NODE_TFM_AGG:
                    AddTagToNode(node, TransformTypes.eAggregate, 0);
                    break;
                case PALETTE_NODE_TFM_FILTER:
                    AddTagToNode(node, TransformTypes.eFilter, 0);
                    break;
                case PALETTE_NODE_TFM_FLATTEN:
                    AddTagToNode(node, TransformTypes.eFlatten, 0);
                    break;
                case PALETTE_NODE_TFM_GENERATE:
                    AddTagToNode(node, TransformTypes.eGenerate, 0);
                    break;
                case PALETTE_NODE_TFM_HEIRARCHY:
                    AddTagToNode(node, TransformTypes.eHeirarchy, 0);
                    break;
                case PALETTE_NODE_TFM_MAP:
                    AddTagToNode(node, TransformTypes.eMap, 0);
                    break;
                case PALETTE_NODE_TFM_SORT:
                    AddTagToNode(node, TransformTypes.eSort, 0);
                    break;
                case PALETTE_NODE_TFM_CONNECTOR:
                    // The link tool is a line between steps, not a transform: its tag has no transform type. It is fetched as a Line,
                    // not a bitmap.
                    AddTagToNode(node, default(TransformTypes), 0);
                    break;

                case PALETTE_NODE_TFM_SAGE_300:
                    // The Sage 300 name maps to eSageAccpac, matching the reverse mapping in
                    // PaletteNodeByTransformType.
                    AddTagToNode(node, TransformTypes.eSageAccpac, 0);
                    break;
                case PALETTE_NODE_TFM_SAGE_200:
                    AddTagToNode(node, TransformTypes.eSage200, 0);
                    break;
                case PALETTE_NODE_TFM_SALESFORCE:
                    AddTagToNode(node, TransformTypes.eSalesForce, 0);
                    break;
                case PALETTE_NODE_TFM_CYBERSOURCE:
                    AddTagToNode(node, TransformTypes.eCybersource, 0);
                    break;
                case PALETTE_NODE_TFM_SAGEPAY:
                    AddTagToNode(node, TransformTypes.eSagePay, 0);
                    break;
                case PALETTE_NODE_TFM_SAGE_50:
                    AddTagToNode(node, TransformTypes.eSage50, 0);
                    break;
                case PALETTE_NODE_TFM_SAGE_CRM:
                    AddTagToNode(node, TransformTypes.eSageCRM, 0);
                    break;
                case PALETTE_NODE_TFM_SAGE_X3:
                    AddTagToNode(node, TransformTypes.eSageX3, 0);
                    break;

                case PALETTE_NODE_TFM_CUSTOM_CONNECTOR:
                    // The CUSTOM_CONNECTOR name gets eCustomConnector with subtype 0 and no
                    // assembly name, unlike the nodes LoadBitmapNode builds for loaded custom
                    // connectors.
                    AddTagToNode(node, TransformTypes.eCustomConnector, 0);
                    break;

                // Non-data
                case PALETTE_NODE_NON_DATA_SCRIPT:
                    // Task nodes also use subtype 0; these five names are the ones IsTask accepts.
                    AddTagToNode(node, TransformTypes.eTaskScript, 0);
                    break;
                case PALETTE_NODE_NON_DATA_EMAIL:
                    AddTagToNode(node, TransformTypes.eTaskEmail, 0);
                    break;
                case PALETTE_NODE_NON_DATA_PROCESS:
                    AddTagToNode(node, TransformTypes.eTaskExecute, 0);
                    break;
                case PALETTE_NODE_NON_DATA_FILE:
                    AddTagToNode(node, TransformTypes.eTaskFileSystem, 0);
                    break;
                case PALETTE_NODE_NON_DATA_FTP:
                    AddTagToNode(node, TransformTypes.eTaskFTP, 0);
                    break;
            }
        }

        /// <summary>
        /// The add tag to node.
        /// </summary>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="transformType">
        /// The transform type.
        /// </param>
        /// <param name="subType">
        /// The sub type.
        /// </param>
        private static void AddTagToNode(Node node, TransformTypes transformType, int subType)
        {
            // Replaces any existing tag, using an empty string as the second NodeTag argument for
            // every built-in node.
            node.Tag = new NodeTag(transformType, string.Empty, subType);
        }

        #endregion
    }
}

using System;
using System.Web.UI;
using System.Resources;

using Syncfusion.Windows.Forms.Diagram;
using Syncfusion.Windows.Forms.Diagram.Controls;

using Syncfusion.Web.UI.WebControls.Selection;
using Syncfusion.Web.UI.WebControls.Shared;
using Syncfusion.Web.UI.WebControls.Shared.CssStyleManager;
using Syncfusion.Web.UI.WebControls.Shared.Common;

namespace Syncfusion.Web.UI.WebControls.Diagram
{
    /// <summary>
    /// Emits the browser script that sets up the overview pane: which diagram client object to
    /// follow, its document id, its size in display units and the handler that serves the preview
    /// image.
    /// </summary>
    public class OverviewClientScriptManager : CommonClientScriptManager
    {
        /// <summary>
        /// Each value is used as an index into c_asParamTemplates, so the order here must match
        /// that array. Max equals the number of templates and closes the range.
        /// </summary>
        public enum EParam
        {
            Min,
            /// <summary>
            /// Enable shares index 0 with Min, so setting either one fills the same template slot.
            /// </summary>
            Enable = Min,
            DiagramClientObjectId,
            DocumentId,
            ModelWidth,
            ModelHeight,
            HTTPHandlerName,
            Max
        }

        private const string c_sControlDefinition_ServerCtrlID = "ServerID";

        /// <summary>
        /// This name must match the class of the script object in the browser script.
        /// </summary>
        private const string c_sScriptObjectClass = "SF_Overview";

        /// <summary>
        /// In each template {0} is the script object and {1} the value. String values are wrapped
        /// in single quotes, so a value containing a quote would break the generated script.
        /// </summary>
        private const string c_sParamTemplate_Enable = "{0}.SetEnable({1});\n";
        private const string c_sParamTemplate_DiagramClientObjectId = "{0}.SetDiagramClientObjectId('{1}');\n";
        private const string c_sParamTemplate_DocumentId = "{0}.SetDocumentId('{1}');\n";
        private const string c_sParamTemplate_ModelWidth = "{0}.SetModelWidth({1});\n";
        private const string c_sParamTemplate_ModelHeight = "{0}.SetModelHeight({1});\n";
        private const string c_sParamTemplate_HTTPHandlerName = "{0}.SetHTTPHandlerName('{1}');\n";

        /// <summary>
        /// Prefixed to the diagram's ClientID when the diagram has no ClientObjectId of its own.
        /// </summary>
        private const string c_sDiagramClientObjectPrefix = "_sf";

        /// <summary>
        /// The entries are in EParam order, because GetConstructionParamTempale looks them up by
        /// the integer value of EParam.
        /// </summary>
        private static readonly string[] c_asParamTemplates =
                    new string[] { c_sParamTemplate_Enable,
                                   c_sParamTemplate_DiagramClientObjectId,
                                   c_sParamTemplate_DocumentId,
                                   c_sParamTemplate_ModelWidth,
                                   c_sParamTemplate_ModelHeight,
                                   c_sParamTemplate_HTTPHandlerName };

        public OverviewClientScriptManager(Control ctrlHost, string sScriptObj) : base(ctrlHost, sScriptObj)
        {
            // Asks the base class to also emit the definition code, including ServerID, and not
            // only the parameter calls.
            CreateDefinitionCode = true;
        }

        public string ControlUpdateDataScript
        {
            get
            {
                return BuildControlUpdateCode();
            }
        }

        public override string GetScriptObjectClass()
        {
            return c_sScriptObjectClass;
        }

        /// <summary>
        /// build the control description code.
        /// A control description is a set of variable defination that defines the ID of the control, 
        /// the Java script object in the run-time, etc.
        /// In most cases, the control Description are sent to client only when the control render for
        /// the first time, or right after a control download. 
        /// </summary>
        /// <returns>string : Java script that describes the control definition</returns>
        protected override string BuildControlDefinitionCode()
        {
            // The server control id is written with double quotes so the browser script receives
            // it as a string.
            AddAncillaryDefinitionParam(c_sControlDefinition_ServerCtrlID, String.Format("\"{0}\"", GetControlID(false)));
            return base.BuildControlDefinitionCode();
        }

        protected override string GetConstructionParamTempale(int nParamKey)
        {
            // nParamKey must lie in [Min, Max). A key outside that range throws
            // IndexOutOfRangeException.
            return c_asParamTemplates[nParamKey];
        }

        public void SetConstructionParam(EParam eParam, int nVal)
        {
            // Uses the current culture. int values carry no decimal separator, so the script stays
            // valid under any culture.
            SetConstructionParamInternal(eParam, nVal.ToString());
        }

        public void SetConstructionParam(EParam eParam, bool bVal)
        {
            // Lower case matches the JavaScript literals; bool.ToString would give "True" or
            // "False".
            SetConstructionParamInternal(eParam, bVal ? "true" : "false");
        }

        public void SetConstructionParam(EParam eParam, string sVal)
        {
            SetConstructionParamInternal(eParam, sVal);
        }

        public void SetConstructionParam(EParam eParam, float sVal)
        {
            // Uses the current culture, so under a culture with a decimal comma 1.5 would be
            // written as "1,5".
            SetConstructionParamInternal(eParam, sVal.ToString());
        }

        /// <summary>
        /// Fills every construction parameter. With no diagram attached, the overview gets empty
        /// ids and a 0 x 0 size but still gets the handler name.
        /// </summary>
        internal void SetupRenderingData(OverviewWebControl hostControl)
        {
            SetConstructionParam(EParam.Min, hostControl.Enabled);
            if (hostControl.DiagramWebControl != null)
            {
                SetConstructionParam(EParam.DiagramClientObjectId, GetDiagramClientObjectId(hostControl.DiagramWebControl));
                SetConstructionParam(EParam.DocumentId, hostControl.DiagramWebControl.DocumentID);
                // Converts the document size from the model's units to display units and truncates
                // toward zero, so 640.9 becomes 640.
                SetConstructionParam(EParam.ModelWidth, (int)(MeasureUnitsConverter.Convert(hostControl.DiagramWebControl.Model.DocumentSize.Width, hostControl.DiagramWebControl.Model.MeasurementUnits, MeasureUnits.Display)));
                SetConstructionParam(EParam.ModelHeight, (int)(MeasureUnitsConverter.Convert(hostControl.DiagramWebControl.Model.DocumentSize.Height, hostControl.DiagramWebControl.Model.MeasurementUnits, MeasureUnits.Display)));
                SetConstructionParam(EParam.HTTPHandlerName, hostControl.HTTPHandlerName);
            }
            else
            {
                // Empty strings and zero sizes keep every template slot filled, so the generated
                // script has the same shape with or without a diagram.
                SetConstructionParam(EParam.DiagramClientObjectId, String.Empty);
                SetConstructionParam(EParam.DocumentId, String.Empty);
                SetConstructionParam(EParam.ModelWidth, 0);
                SetConstructionParam(EParam.ModelHeight, 0);
                SetConstructionParam(EParam.HTTPHandlerName, hostControl.HTTPHandlerName);
            }
        }

        /// <summary>
        /// Build the control update code.
        /// A control update code is a piece of Java script to be execuated in the client(Browser)
        /// that update one or more of the control data members.
        /// Hence the data will be synched in the client side with the current values in the server side.
        /// </summary>
        private string BuildControlUpdateCode()
        {
            // Always returns an empty string, so ControlUpdateDataScript adds no script.
            return String.Empty;
        }    

        /// <summary>
        /// Create a single construction parameter to the script object.
        /// The parameters will usually subsequently be passed as constructor parameters.
        /// However, if the enclosing container has undergone initialization, the parameters 
        /// will be written as a piece of code when invoked.
        /// </summary>
        /// <param name="eParam">the parameter identifier</param>
        /// <param name="sVal">the parameter value</param>
        private void SetConstructionParamInternal(EParam eParam, string sVal)
        {
            base.SetConstructionParamInternal((int)eParam, sVal);
        }

        /// <summary>
        /// Get the client object id of the diagram associated
        /// with the Overview. If the ClientObjectId property
        /// of the associated diagram property is not set, 
        /// the name will be derived from the client id of the 
        /// diagram web control.
        /// </summary>
        /// <param name="dwcDiagram">the associated diagram</param>
        private string GetDiagramClientObjectId(DiagramWebControl dwcDiagram)
        {
            string sClientObjectId = String.Empty;
            // Uses the diagram's own ClientObjectId when it is set. Otherwise the id is built as
            // "_sf" + ClientID, for example "_sfDiagram1".
            if (dwcDiagram.ClientObjectId != String.Empty)
                sClientObjectId = dwcDiagram.ClientObjectId;
            else
                sClientObjectId = c_sDiagramClientObjectPrefix + dwcDiagram.ClientID;

            return sClientObjectId;
        }
    }
}

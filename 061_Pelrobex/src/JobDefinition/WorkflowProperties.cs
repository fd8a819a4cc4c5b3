/*
 * Gives typed access to a workflow's option settings, stored through a PropertyHelper over an XML
 * options node. One constructor creates that node under the workflow node and writes default
 * values. The other wraps the options node already present under the workflow node. Each property
 * reads and writes its value as a string keyed by an option name.
 */
using System;
using System.Xml;

using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition
{
    public class WorkflowProperties
    {
        private readonly PropertyHelper _properties;
        /// <summary>
        /// Assigned only by the loading constructor; the creating constructor leaves it null.
        /// </summary>
        private readonly XmlNode _workflowNode;

        public WorkflowProperties(XmlNode workflowNode, XmlHelper helper)
        {
            _properties = new PropertyHelper(helper);
            XmlHelper.InsertNode(_properties.GetXmlNode(), workflowNode);

            // The defaults go through the setters, so each one is stored in the new options node:
            // instance 0, disabled, empty filter and capture type 0.
            WorkflowInstanceId = 0;
            Enabled = false;
            Filter = string.Empty;
            CaptureType = (WorkflowCaptureType)0;
        }

        public WorkflowProperties(XmlNode workflowNode)
        {
            _workflowNode = workflowNode;
            _properties = new PropertyHelper(_workflowNode.SelectSingleNode(GlobalResources.XML_OPTIONS_NODE));
        }

        public int WorkflowInstanceId
        {
            get { return _properties.GetProperty<int>(GlobalResources.WORKFLOW_INSTANCE_ID_OPT); }
            set { _properties.SetProperty(GlobalResources.WORKFLOW_INSTANCE_ID_OPT, value.ToString(), false); }
        }

        public bool Enabled
        {
            get { return _properties.GetProperty<bool>(GlobalResources.WORKFLOW_ENABLED_OPT); }
            // Stored as bool.ToString(), which gives True or False.
            set { _properties.SetProperty(GlobalResources.WORKFLOW_ENABLED_OPT, value.ToString(), false); }
        }

        public string Filter
        {
            get { return _properties.GetProperty(GlobalResources.WORKFLOW_FILTER_OPT); }
            set { _properties.SetProperty(GlobalResources.WORKFLOW_FILTER_OPT, value, false); }
        }

        public WorkflowCaptureType CaptureType
        {
            get
            {
                try
                {
                    return _properties.GetProperty<WorkflowCaptureType>(GlobalResources.WORKFLOW_CAPTURE_OPT);
                }
                // Workaround for corrupt capture directive values written originally in data
                catch (InvalidCastException)
                {
                    return (WorkflowCaptureType)0;
                }
            }
            // Stored as the enum's integer value rather than its name; for example, a member with
            // value 2 is written as 2.
            set { _properties.SetProperty(GlobalResources.WORKFLOW_CAPTURE_OPT, ((int)value).ToString(), false); }
        }
    }
}

/*
 * Gives every e-mail task and execute task transform a transform-specific node holding a records
 * node. The records of its parent transform are then copied into it through a
 * TaskTransformAdapter. The walk starts at the top-level transforms and recurses into every child,
 * so nested task transforms are reached as well.
 */
using System.Collections.Generic;
using System.Xml;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_5 : IVersionUpdate
    {
        // Data given by caller
        private JobDefinition _jobDef;

        // Non-data given by caller
        private readonly List<string> _messages = new List<string>();

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            ProcessTransforms(string.Empty);

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_5_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Task" ...">
        //     <Record>
        //       <Field>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Audit" ...">
        //    <TransformSpecific>
        //      <Records/> (With all the transform 'Record' and 'Field'  nodes)
        // -------------------------------------

        private void ProcessTransforms(string parentTfmId)
        {
            // Transforms are fetched by parent id, and an empty id means the top level.
            foreach (TransformDefinition transform in _jobDef.TransformsByParent(parentTfmId))
            {
                // Only the two task types are changed. Other transforms are only recursed into.
                if (transform.TransformType == TransformTypes.eTaskEmail || transform.TransformType == TransformTypes.eTaskExecute)
                {
                    XmlNode tfmNode = transform.GetXmlNode();
                    XmlHelper xmlHelper = transform.JobDefinition.XmlHelper;

                    // Existing nodes are reused, so the transform-specific and records nodes are
                    // created at most once per transform.
                    XmlNode tfmSpecificNode = tfmNode.SelectSingleNode(GlobalResources.XML_TRANSFORM_SPECIFIC_NODE);
                    if (tfmSpecificNode == null)
                    {
                        tfmSpecificNode = xmlHelper.GenerateNode(GlobalResources.XML_TRANSFORM_SPECIFIC_NODE);
                        XmlHelper.InsertNode(tfmSpecificNode, tfmNode);
                    }

                    // The records node is looked up under the transform-specific node, which by
                    // this point always exists.
                    if (tfmSpecificNode.SelectSingleNode(GlobalResources.XML_NODE_RECORDS_NAME) == null)
                    {
                        XmlHelper.InsertNode(xmlHelper.GenerateNode(GlobalResources.XML_NODE_RECORDS_NAME), tfmSpecificNode);
                    }

                    // The records come from the parent transform. A top-level task, whose parent
                    // is null, or a parent with no records gets an empty records node.
                    TransformDefinition outputTfm = transform.ParentTransform;
                    ITransformTableAdapter recordsNode = new TaskTransformAdapter(transform);

                    if (outputTfm != null && outputTfm.TransformRecordCount() > 0)
                    {
                        foreach (TransformRecordDefinition tfmRecord in outputTfm)
                        {
                            // Each record keeps its own record id in the adapter.
                            recordsNode.AddRecord(tfmRecord, tfmRecord.RecordId);
                        }
                    }
                }

                // Make the change to any child transfoom definitions
                ProcessTransforms(transform.TransformId);
            }
        }
    }
}

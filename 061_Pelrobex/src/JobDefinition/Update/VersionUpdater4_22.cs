/*
 * Upgrades a job definition to version 4.22 with two separate checks on each transform before the
 * version is set. File system tasks get the auto-create-path option set to false. XML writers on
 * an HTTP controller whose rewrite mode is KeyedText are switched to SequentialText.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.22 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_22 : IVersionUpdate
    {
        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.TransformType == TransformTypes.eTaskFileSystem)
                {
                    transformDef.Options.SetProperty(GlobalResources.TASK_FILESYS_DEST_AUTO_CREATE_PATH_OPT, bool.FalseString, false);
                }

                // All four conditions must hold. For example, an XML writer on an HTTP controller
                // with rewrite None, or a KeyedText XML writer on a file controller, is left
                // unchanged.
                if (transformDef.TransformType == TransformTypes.eWrite &&
                    transformDef.TransformSubType == (int)eOutputWriterType.eXMLWriter &&
                    transformDef.IOController.Type == IOControllerType.eHttpController &&
                    transformDef.Options.GetProperty<WriterRewriteType>("rewrite") == WriterRewriteType.KeyedText)
                {
                    transformDef.Options.SetProperty("rewrite", ((int)WriterRewriteType.SequentialText).ToString(), false);
                }
            }
            _jobDef.Version = this.Version;
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_22_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}

using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.11 of the jobdefinition.
    /// </summary>
    /// <remarks>
    /// A Java custom writer flagged to use the form url is converted to the Web Form writer,
    /// and the rewrite option is set on the remaining writers of the checked type.
    /// </remarks>
    internal class VersionUpdater4_11 : IVersionUpdate
    {
        private const eOutputWriterType WRITER_TYPE = eOutputWriterType.eFormURLWriter;
        private const string TEMP_FORM_FLAG = "useformurl";

        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        /// <summary>
        /// The order matters. A Java writer with the form flag is first switched to WebForm, so the
        /// second check sees the new subtype and does not give it the rewrite option.
        /// </summary>
        public void Process()
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.TransformType == TransformTypes.eWrite)
                {
                    if (Converter.ConvertTo<eOutputWriterType>(transformDef.TransformSubType) == eOutputWriterType.eXMLWriter &&
                        transformDef.Options.HasProperty(TEMP_FORM_FLAG))
                    {
                        // The flag only marks the conversion, so it is removed before the subtype
                        // changes.
                        transformDef.Options.DeleteProperty(TEMP_FORM_FLAG);
                        transformDef.TransformSubType = (int)WRITER_TYPE;
                    }

                    // The subtype is read again because the block above may have changed it.
                    if (Converter.ConvertTo<eOutputWriterType>(transformDef.TransformSubType) == eOutputWriterType.eXMLWriter)
                    {
                        transformDef.Options.SetProperty("rewrite", ((int)WriterRewriteType.None).ToString(), false);
                    }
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
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_11_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}

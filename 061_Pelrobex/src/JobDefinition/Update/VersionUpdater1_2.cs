using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Upgrades the definition to 1.2. For Output transforms of subtype 4 it clears the XML
    /// namespace at transform, record and field scope and turns off CDATA on every field.
    /// </summary>
    internal class VersionUpdater1_2 : IVersionUpdate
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
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.TransformType == TransformTypes.eWrite && transformDef.TransformSubType == 4)
                {
                    UpdateXMLWriterTransform(transformDef);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_2_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform>
        //     <Option name="XmlNamespace" value="blah"> (Transform Scope)
        //     <Record>
        //       <Option name="XmlNamespace" value="blah"> (Record Scope)
        //       <Field>
        //         <Option name="XmlNamespace" value="blah"> (Field Scope)
        //
        //     <Option name="XmlWriterInitialPath" value="..."> (Transform Scope)
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform>
        //     <Option name="XmlNamespace" value=""> (Transform Scope)
        //     <Record>
        //       <Option name="XmlNamespace" value=""> (Record Scope)
        //       <Field>
        //         <Option name="XmlNamespace" value=""> (Field Scope)
        //         <Option name="XmlUseCdata"  value="false"> (Field Scope)
        //
        //     <Option name="XmlWriterInitialPath" value="" overwrite="false"/> (Transform Scope)
        // -------------------------------------

        private void UpdateXMLWriterTransform(TransformDefinition transformDef)
        {
            // The final false argument matches the "overwrite=false" form shown in the layout
            // comment.
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, string.Empty, false);
            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, string.Empty, false);
            foreach (TransformRecordDefinition recordDef in transformDef)
            {
                recordDef.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, string.Empty);
                foreach (TransformRecordField fieldDef in recordDef)
                {
                    // These are set on every field of every record. Existing namespace values are
                    // replaced with empty strings.
                    fieldDef.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, string.Empty);
                    fieldDef.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_USE_CDATA, bool.FalseString);
                }
            }
        }
    }
}

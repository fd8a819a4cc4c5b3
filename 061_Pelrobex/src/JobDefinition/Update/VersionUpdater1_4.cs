/*
 * Adds an encoding method to every read or write transform that uses a file IO controller. A
 * reader gets the auto-detect charset. A writer's old unicode flag is converted into "utf-16" or
 * "ascii-us", the flag is removed, and a byte-order-mark option set to false is added.
 */
using System.Collections.Generic;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_4 : IVersionUpdate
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
                // Both branches require a file controller. Reads and writes on other controller
                // types, and all other transform types, are skipped.
                if ( (transformDef.TransformType == TransformTypes.eRead  && transformDef.IOController.Type == IOControllerType.eFileController) ||
                     (transformDef.TransformType == TransformTypes.eWrite && transformDef.IOController.Type == IOControllerType.eFileController) )
                {
                    SetFileIOControllerEncodingMethod(transformDef);
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_4_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input" ...">
        //     <IOControllers>
        //       <IOController type="File">
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input" ...">
        //     <IOControllers>
        //       <IOController type="File">
        //         <Option name="Encoding Method" value="auto-correct"/>
        // -------------------------------------

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output" ...">
        //     <IOControllers>
        //       <IOController type="File">
        //         <Option name="MakeUnicodeFile" value="true/false"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Output" ...">
        //     <IOControllers>
        //       <IOController type="File">
        //         <Option name="Encoding Method" value="utf-16 OR ascii-us"/>
        //         <Option name="UnicodeWriteBom" value="false"/>
        // -------------------------------------

        private void SetFileIOControllerEncodingMethod(TransformDefinition tfmDef)
        {
            // The write branch runs only for write transforms, because the caller's condition
            // admits nothing else.
            if (tfmDef.TransformType == TransformTypes.eRead)
            {
                // Just an auto-correct and fallback charset
                tfmDef.IOController.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, GlobalResources.CHARSET_AUTO_DETECT_CHARSET_NAME);
            }
            else
            {
                bool writeUnicode;
                // TryParse leaves writeUnicode false when the option is missing, empty or not a
                // boolean, so those writers get "ascii-us". Only a value that parses as true, such
                // as "True" or "true", selects "utf-16".
                bool.TryParse(tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_MAKE_UNICODE_FILE), out writeUnicode);
                if (writeUnicode)
                {
                    tfmDef.IOController.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, "utf-16");
                }
                else
                {
                    tfmDef.IOController.SetProperty(GlobalResources.XML_ATTR_ENCODING_METHOD, "ascii-us");
                }

                // The old flag is read above before it is deleted here, because its value decides
                // the encoding.
                tfmDef.IOController.DeleteProperty(GlobalResources.XML_ATTR_MAKE_UNICODE_FILE);
                // Every converted writer gets the byte-order-mark option as false, whichever
                // encoding was chosen.
                tfmDef.IOController.SetProperty(GlobalResources.XML_ATTR_UNICODE_WRITE_BOM, bool.FalseString);
            }
        }
    }
}

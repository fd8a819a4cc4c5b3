/*
 * Adds a mapping-style option with the value 3 to every read transform whose reader type option is
 * a CSV or Excel reader, then stamps version 1.7.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    internal class VersionUpdater1_7 : IVersionUpdate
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
                if (transformDef.TransformType == TransformTypes.eRead)
                {
                    // The reader type is taken from the string option through Converter.ConvertTo.
                    // The enum value returned for a missing or unknown option is decided inside
                    // Converter.
                    eInputReaderType readerType = Converter.ConvertTo<eInputReaderType>(transformDef.Options.GetProperty(GlobalResources.XML_ATTR_READER_TYPE_OPT));
                    // Other reader types are left unchanged.
                    if (readerType == eInputReaderType.eCSVReader || readerType == eInputReaderType.eXLReader)
                    {
                        // The value is written as the string "3".
                        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, 3.ToString(), false);
                    }
                }
            }

            _jobDef.Version = Version;
        }

        public bool ShouldBackup => false;

        public List<string> Messages => _messages;

        public string Version => Resources.GlobalResources.XML_JOB_DEF_VERSION_1_7_VAL;

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="Csv"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="Csv"/>
        //      <Option name="ReaderMappingStyle" value="MapDataDefined"/>
        // -------------------------------------

        // From version 1
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="Excel"/>
        // -------------------------------------
        // becomes
        // -------------------------------------
        // <JobDefintion>
        //   <Transform type="Input">
        //     <Option name="ReaderType" value="Excel"/>
        //     <Option name="ReaderMappingStyle" value="MapDataDefined"/>
        // -------------------------------------
    }
}

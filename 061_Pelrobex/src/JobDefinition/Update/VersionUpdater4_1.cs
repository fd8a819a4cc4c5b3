/*
 * Upgrades a job definition to version 4.1 by converting the quote option of CSV writers and
 * adding mapto attributes to fields of CSV and eXLWriter writers. Process checks each write
 * transform and takes the writer type from its subtype. For a CSV writer, it replaces the boolean
 * quote option with the integer of a WriterQuoteString value, then maps the fields; eXLWriter
 * writers get only the field mapping. The version is set last.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.1 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_1 : IVersionUpdate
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
                if (transformDef.TransformType == TransformTypes.eWrite)
                {
                    eOutputWriterType writerType =
                        Converter.ConvertTo<eOutputWriterType>(transformDef.TransformSubType);

                    if (writerType == eOutputWriterType.eCSVWriter)
                    {
                        // True becomes the Strings value and false becomes Never. The option keeps
                        // its name but now stores an integer as text, so later code must read it
                        // as WriterQuoteString.
                        if (transformDef.Options.GetProperty<bool>(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS))
                        {
                            // A true option becomes the integer of QuoteAndEscape written as text,
                            // and a false option becomes the integer of NoQuotes.
                            transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS, ((int)WriterQuoteString.QuoteAndEscape).ToString(), false);
                        }
                        else
                        {
                        	transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_WRITE_QUOTE_STRS, ((int)WriterQuoteString.NoQuotes).ToString(), false);
                        }
                        SetMapToAttribute(transformDef);
                    }
                    else if (writerType == eOutputWriterType.eXLWriter)
                    {
                        SetMapToAttribute(transformDef);
                    }
                }
            }
            _jobDef.Version = this.Version;
        }

        /// <summary>
        /// Gives every field of every record in the transform a mapto attribute equal to its own
        /// name; for example, a field named Total gets mapto="Total".
        /// </summary>
        private static void SetMapToAttribute(TransformDefinition tfmDef)
        {
            foreach (TransformRecordDefinition recordDef in tfmDef)
            {
                foreach (TransformRecordField fieldDef in recordDef)
                {
                    fieldDef.SetAttribute("mapto", fieldDef.Name);
                }
            }
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_1_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}

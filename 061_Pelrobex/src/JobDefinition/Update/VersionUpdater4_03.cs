/*
 * Upgrades a job definition to version 4.03 by rewriting the export flag on fields of database
 * writer transforms. When a field carries the flag and its value is true, the field gets a mapto
 * attribute equal to its own name. The flag is removed whatever its value, and the job's version
 * is then set. Initialise must supply the definition before Process is called.
 */
using System.Collections.Generic;
using Pelrobex.Resources;
using Pelrobex.Utils;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.03 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_03 : IVersionUpdate
    {
        private readonly List<string> _messages = new List<string>();
        private JobDefinition _jobDef;

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            bool databaseWarningIssued = true;
            
            string attr = GlobalResources.XML_ATTR_WRITER_EXPORT_FLD;
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if (transformDef.TransformType == TransformTypes.eWrite &&
                    Converter.ConvertTo<eOutputWriterType>(transformDef.TransformSubType) == eOutputWriterType.eDBWriter)
                {
                    foreach (TransformRecordDefinition recordDef in transformDef)
                    {
                        foreach (TransformRecordField fieldDef in recordDef)
                        {
                            if (fieldDef.HasAttribute(attr))
                            {
                                // Example: a field named Amount with the flag set to true gains
                                // mapto="Amount", while with false it gains nothing; in both cases
                                // the flag attribute is deleted on the next line.
                                if (Converter.ConvertTo<bool>(fieldDef.AttributeByName(attr)))
                                {
                                    fieldDef.SetAttribute("mapto", fieldDef.Name);
                                }
                                fieldDef.DeleteAttribute(attr);
                            }
                        }
                    }
                    if (!databaseWarningIssued)
                    {
                        _messages.Add(VersionUpdateRsrc.V403_HAS_DB_WRITE);
                        databaseWarningIssued = true;
                    }
                }
            }
            // Set only after every transform has been visited, so the new version is written once
            // all fields are converted.
            _jobDef.Version = this.Version;
        }

        public List<string> Messages
        {
            get { return _messages; }
        }

        public string Version
        {
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_03_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }
    }
}

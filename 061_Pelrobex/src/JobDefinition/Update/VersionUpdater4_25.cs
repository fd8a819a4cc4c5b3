/*
 * Upgrades a job definition to version 4.25 by restoring a tab delimiter on CSV readers and
 * writers whose stored delimiter is made only of spaces and tabs. The delimiter is replaced with a
 * tab only when the job's configuration file also records a tab for the same transform's delimiter
 * option. That file is found through a mediator lookup by job id, combined with the configured
 * work path. The mediator and configuration services come through the constructor, and Initialise
 * must be called before Process.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MediatR;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.Services;
using Pelrobex.Data.Repository.Integration;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Version updater for version 4.25 of the jobdefinition.
    /// </summary>
    internal class VersionUpdater4_25 : IVersionUpdate
    {
        private readonly IMediator _mediator;
        private readonly ConfigurationServices _configurationServices;
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();

        public VersionUpdater4_25(IMediator mediator, ConfigurationServices configurationServices)
        {
            _mediator = mediator;
            _configurationServices = configurationServices;
        }

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            foreach (TransformDefinition transformDef in _jobDef)
            {
                if ((transformDef.TransformType == TransformTypes.eRead &&
                     transformDef.TransformSubType == (int)eInputReaderType.eCSVReader) ||
                    (transformDef.TransformType == TransformTypes.eWrite &&
                     transformDef.TransformSubType == (int)eOutputWriterType.eCSVWriter))
                {
                    // Readers and writers both read their delimiter through the CSV reader
                    // delimiter option name.
                    string delimiter = transformDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER);

                    // The checks run left to right, so the file is loaded only for a non-empty
                    // delimiter made of spaces and tabs. For example, "  " leads to a file check,
                    // while "," or an empty delimiter does not.
                    if (delimiter.Length > 0 && IsWhitespace(delimiter) && IsOriginalFileTabDelimited(transformDef))
                    {
                        transformDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_READ_DELIMITER, "\t", false);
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
            get { return GlobalResources.XML_JOB_DEF_VERSION_4_25_VAL; }
        }

        public bool ShouldBackup
        {
            get { return false; }
        }

        private bool IsOriginalFileTabDelimited(TransformDefinition tfmDef)
        {
            // Fetches the integration record synchronously and loads its configuration file from
            // disk on every call, so this happens once per matching transform.
            IntegrationInstanceDto integrationRecord = AsyncHelpers.RunSync(async () => await _mediator.Send(new GetByIdRequest(_jobDef.JobId,true)));
            string path = _configurationServices.FileSystem.Path.Combine(_configurationServices.ConfigurationProvider.WorkPath, integrationRecord.ConfigurationFile);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlNode node = doc.SelectSingleNode("/MAPPING/TRANSFORMS/TRANSFORM[@id='" + tfmDef.TransformId + "']/OPTIONS/OPTION[@name='delimiter']");

            if (node == null)
            {
                return false;
            }

            string tmpOptionVal = node.Attributes["value"]?.Value;
            // Only a value that is exactly one tab matches; a missing value attribute, or a value
            // such as a single space, gives false.
            return (tmpOptionVal != null) && (tmpOptionVal == "\t");

        }

        /// <summary>
        /// Returns true for a string made only of spaces and tabs, including the empty string, and
        /// false for null. The caller checks the length separately.
        /// </summary>
        private bool IsWhitespace(string s)
        {
            if (s == null)
            {
                return false;
            }
            
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\t' && s[i] != ' ')
                {
                    return false;
                }
            }

            return true;
        }
    }
}

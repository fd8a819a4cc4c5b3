/*
 * Brings a loaded job definition up to the newest format by running, in order, every version step
 * that comes after the definition's current version. GetUpdaterObjects builds a fresh ordered
 * table that maps each version string to its step and picks the ones after the current version.
 * UpdateJobDefinition then runs each step in turn: it backs up first where the step asks for it,
 * then calls Initialise before Process, and gathers a heading plus that step's own messages. Each
 * step writes its own version into the definition, so the definition carries the last version
 * reached, and the gathered messages are stored on it and also returned.
 */
using Pelrobex.Connectors;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils;
using System.Threading.Tasks;
using Pelrobex.Utils.Services;
using System.Collections.Generic;
using System.Collections.Specialized;
using Pelrobex.Tenancy.Providers;
using MediatR;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Tenancy.Model;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Holds no state about a job. The injected services are passed on only to the steps whose
    /// constructors need them.
    /// </summary>
    public class JobDefinitionUpdater
    {
        // Initialised in constructor
        private readonly TableAdapterFactory _tableAdapterFactory;
        /// <summary>
        /// These services are used only when the step table is built. The connector and metadata
        /// client go to the 3.2 step, the table adapter factory goes to the 3.2 and 4.0 steps, and
        /// the mediator and configuration services go to the 4.25 step.
        /// </summary>
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
        private readonly ConfigurationServices _configurationServices;
        private readonly IMediator _mediator;

        /// <summary>
        /// Only stores the references. Nothing is checked or called here, so a null only shows up
        /// when a step that uses it runs.
        /// </summary>
        public JobDefinitionUpdater(TableAdapterFactory tableAdapterFactory,
                                    GetConnector getConnector,
                                    IMetaDataClient metaDataClient,
                                    ConfigurationServices configurationServices,
                                    IMediator mediator)
        {
            _tableAdapterFactory   = tableAdapterFactory;
            _getConnector          = getConnector;
            _metaDataClient        = metaDataClient;
            _configurationServices = configurationServices;
            _mediator              = mediator;
        }

        /// <summary>
        /// Returns an empty list, and still stores it on the definition, when the version is
        /// already the last key or is not in the table. If a step throws, the exception propagates:
        /// the changes made by earlier steps stay on the definition and SetMessages is not reached.
        /// </summary>
        public async Task<List<string>> UpdateJobDefinition(JobDefinition jobDef, JobDefinitionLoader jobDefinitionLoader)
        {
            List<string> messages = new List<string>();

            // The steps come back in table order, so each one sees the output of the step before
            // it.
            foreach (IVersionUpdate updater in GetUpdaterObjects(jobDef.Version))
            {
                // The job-exists check is skipped whenever the step does not ask for a backup. The
                // backup is awaited before Initialise and Process, so it captures the definition
                // as it was before this step changed it.
                if (updater.ShouldBackup && await jobDefinitionLoader.JobExists(jobDef.JobId))
                {
                    await jobDefinitionLoader.Backup(jobDef, updater.Version);
                }

                // Initialise must come first, because Process works on the definition that
                // Initialise stored.
                updater.Initialise(jobDef);
                updater.Process();

                // A heading line naming the job and the version reached is added before that
                // step's own messages, so each step's warnings follow their heading.
                messages.Add(string.Format(JobDefinitionRsrc.VER_UPT_UPDATED_JOB_DEF, jobDef.JobId, updater.Version));
                messages.AddRange(updater.Messages);
            }

            // The same list instance is stored on the definition and returned to the caller.
            jobDef.SetMessages(messages);
            return messages;
        }

        /// <summary>
        /// Builds new step objects on every call, so message lists never carry over from an earlier
        /// update.
        /// </summary>
        private List<IVersionUpdate> GetUpdaterObjects(string jobDefinitionVersion)
        {
            // Insertion order is the upgrade order, and an OrderedDictionary keeps it. A new step
            // must be appended after its predecessor. A key that appears twice makes the
            // initializer's Add throw ArgumentException. The 1.0 entry has no step, because it can
            // only act as a starting point.
            OrderedDictionary allUpdaters = new OrderedDictionary
                                                {
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_0_VAL, null},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_1_VAL, new VersionUpdater1_1()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_2_VAL, new VersionUpdater1_2()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_3_VAL, new VersionUpdater1_3()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_4_VAL, new VersionUpdater1_4()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_5_VAL, new VersionUpdater1_5()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_6_VAL, new VersionUpdater1_6()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_7_VAL, new VersionUpdater1_7()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_8_VAL, new VersionUpdater1_8()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_9_VAL, new VersionUpdater1_9()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_91_VAL, new VersionUpdater1_91()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_92_VAL, new VersionUpdater1_92()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_93_VAL, new VersionUpdater1_93()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_94_VAL, new VersionUpdater1_94()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_95_VAL, new VersionUpdater1_95()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_1_96_VAL, new VersionUpdater1_96()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_10_VAL, new VersionUpdater2_10()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_11_VAL, new VersionUpdater2_11()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_12_VAL, new VersionUpdater2_12()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_13_VAL, new VersionUpdater2_13()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_14_VAL, new VersionUpdater2_14()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_2_15_VAL, new VersionUpdater2_15()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_0_VAL,  new VersionUpdater3_0()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_01_VAL, new VersionUpdater3_01()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_02_VAL, new VersionUpdater3_02()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_12_VAL, new VersionUpdater3_12()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_13_VAL, new VersionUpdater3_13()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_2_VAL,  new VersionUpdater3_2(_tableAdapterFactory, _getConnector, _metaDataClient)},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_3_21_VAL, new VersionUpdater3_21()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_0_VAL,  new VersionUpdater4_0(_tableAdapterFactory)},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_01_VAL, new VersionUpdater4_01()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_02_VAL, new VersionUpdater4_02()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_03_VAL, new VersionUpdater4_03()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_04_VAL, new VersionUpdater4_04()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_1_VAL,  new VersionUpdater4_1()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_11_VAL, new VersionUpdater4_11()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_20_VAL, new VersionUpdater4_20()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_21_VAL, new VersionUpdater4_21()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_22_VAL, new VersionUpdater4_22()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_23_VAL, new VersionUpdater4_23()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_24_VAL, new VersionUpdater4_24()},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_25_VAL, new VersionUpdater4_25(_mediator, _configurationServices)},
                                                    {GlobalResources.XML_JOB_DEF_VERSION_4_26_VAL, new VersionUpdater4_26()},
                                                    {"5.00", new VersionUpdater5_00()},
                                                    {"5.10", new VersionUpdater5_10()},
                                                    {"6.00", new VersionUpdater6_00()},
                                                };

            // Start on the next updater outside this routine
            List<IVersionUpdate> pseudoUpdaters = new List<IVersionUpdate>();
            // Stays false until the current version's key is passed. From then on, every later
            // entry is collected.
            bool                 startFromNext  = false;
            // Example: with version "5.00", the keys up to and including "5.00" are skipped, and
            // the list holds the 5.10 and 6.00 steps in that order.
            foreach (string key in allUpdaters.Keys)
            {
                if (!startFromNext)
                {
                    // The match is an exact, case-sensitive string comparison, so "5.0" would not
                    // match "5.00" and nothing would run. The matching key itself is skipped by
                    // the continue.
                    startFromNext = key == jobDefinitionVersion;
                    continue;
                }

                // Because the first key can only trigger the start and is never added, the null
                // value for 1.0 is never put in the list.
                pseudoUpdaters.Add((IVersionUpdate)allUpdaters[key]);
            }

            // Empty when the version was not found or is the last key.
            return pseudoUpdaters;
        }
    }
}

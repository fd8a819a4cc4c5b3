/*
 * Lets a user pick a job and rewrite its definition file. Each element's hashcode attribute gets a
 * fresh random value, and the result is run through the 4.0 version updater and saved. The
 * constructor builds the Autofac container and fills the dropdown. A click checks the minimum
 * assembly version before calling Rehash. Rehash resolves its adapter factory and loader from the
 * container and reports any failure in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Autofac;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.Client;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Update;
using Pelrobex.Utils;

namespace V4UpgradeChecker
{
    public partial class RehashForm : Form
    {
        /// <summary>
        /// Static, so every form construction replaces the builder and container shared by all
        /// instances.
        /// </summary>
        private static ContainerBuilder _builder;
        private static Autofac.IContainer _container;


        public RehashForm()
        {
            InitializeComponent();
            LoadDependencies();
            // Each item is an anonymous object; a job with id "12" named "Sales" displays "12 -
            // Sales", while SelectedValue yields the JobId.
            JobDropDown.DataSource = JobEntry.GetJobs()
                .Select(job => new { JobId = job.JobId, Desc = job.JobId + " - " + job.Name })
                .ToList();
            JobDropDown.DisplayMember = "Desc";
            JobDropDown.ValueMember = "JobId";
        }

        private void LoadDependencies()
        {
            _builder = new ContainerBuilder();
            _builder.RegisterNHibernate(SessionBuilderType.ThreadStatic)
                .RegisterTransformControllers(SessionBuilderType.ThreadStatic)
                .RegisterInstanceable()
                .RegisterMetaData()
                .RegisterHttpClient()
                .RegisterObjectLoaderProvider();
            // The metadata client's ApiClient sends no signed-in user's header from this tool (as the admin console's).
            _builder.RegisterType<ImanAdminConsole.DummyClientAuthenticationHeaderProvider>().As<IClientAuthenticationHeaderProvider>();
            _builder.RegisterType<CustomPropertyHelper>();
            _builder.RegisterType<TableTransformAdapter>();
            _builder.RegisterType<TableAdapterFactory>();
            // The adapter receives the Get method of an IOControllerFactory resolved from the
            // context each time the adapter is resolved.
            _builder.Register(ctx => new LoadIOControllerAdapter(ctx.Resolve<IOControllerFactory>().Get));

            // Build must follow every registration; Rehash later resolves TableAdapterFactory and
            // JobDefinitionLoader from this container.
            _container = _builder.Build();
        }

        private void RehashJob_Click(object sender, EventArgs e)
        {
            if (!AssemblyResolver.IsMinimumVersion)
            {
                MessageBox.Show(Resource.CANNOT_REHASH, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
                Rehash();
        }

        private async void Rehash()
        {
            // With no selection, for example an empty job list, nothing happens and no message is
            // shown.
            if (JobDropDown.SelectedValue == null)
                return;
            string jobId = JobDropDown.SelectedValue.ToString();
            // First throws if the id is no longer listed; this runs before the try, so the error
            // message below does not report it.
            var jobEntry = JobEntry.GetJobs().First(job => job.JobId == jobId);
            JobDefinition jobDefinition = null;

            try
            {
                this.Cursor = Cursors.WaitCursor;

                var document = new XmlDocument();
                // The hashcodes are rewritten before JobDefinition parses the document, so the
                // definition sees the new values.
                document.Load(jobEntry.Path);

                LowLevelXmlRehash(document);
                jobDefinition = new JobDefinition(document);

                var tableAdapterFactory = _container.Resolve<TableAdapterFactory>();
                var upgrade = new VersionUpdater4_0(tableAdapterFactory);
                // The version is captured before Process, which may overwrite it; a job carrying
                // "4.2" against an updater version of "4.0" gets "4.2" back.
                string version = jobDefinition.Version;
                upgrade.Initialise(jobDefinition);
                upgrade.Process();
                // A job already past 4.0 keeps its version: 105 upgrades a job from the version it carries.
                if (decimal.TryParse(version, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out decimal kept)
                    && kept > decimal.Parse(upgrade.Version, System.Globalization.CultureInfo.InvariantCulture))
                    jobDefinition.Version = version;

                var loader = _container.Resolve<JobDefinitionLoader>();
                await loader.SaveDefinition(jobDefinition);

                MessageBox.Show("Success", string.Empty, MessageBoxButtons.OK);
                // The wait cursor is restored only after the success box is dismissed.
                this.Cursor = Cursors.Default;
            }
            catch (Exception exception)
            {
                this.Cursor = Cursors.Default;
                var errors = string.Empty;
                // When the definition was built and collected errors, their messages replace the
                // exception text.
                if (jobDefinition != null && jobDefinition.Errors != null && jobDefinition.Errors.Count > 0)
                {
                    errors = string.Join(Environment.NewLine,
                        jobDefinition.Errors.Select(error => error.Message).ToArray());
                    MessageBox.Show(string.Format(Resource.REHASH_ERROR, jobId, errors));
                }
                else
                {
                    MessageBox.Show(string.Format(Resource.REHASH_ERROR, jobId, exception.Message));
                }
            }
        }

        /// <summary>
        /// Use low level xml manipulation to re-apply a random hashcode to each element
        /// </summary>
        private void LowLevelXmlRehash(XmlDocument document)
        {
            var haveHash = new HashSet<string>();
            // The XPath begins with //, so it matches every element with a hashcode attribute
            // anywhere in the document; ChildNodes[1] must still exist or the indexer throws.
            var elements = document.ChildNodes[1].SelectNodes("//*[@hashcode]");
            foreach (XmlNode node in elements)
            {
                string hash = null;
                // Values are redrawn until unused, so each hashcode is unique within this
                // document.
                do
                {
                    hash = RandomUtils.RandomString(6, true);
                } while (haveHash.Contains(hash));
                haveHash.Add(hash);

                var attributeHelper = new AttributeHelper(node);
                attributeHelper.SetAttribute("hashcode", hash);
            }
        }
    }
}

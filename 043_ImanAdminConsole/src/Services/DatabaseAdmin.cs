/*
 * Wraps database administration for the console: probing a SQL Server database's version details,
 * creating or updating the IMan schema through DBTransformer, and loading sample jobs.
 * Collaborators come from factory delegates that are invoked inside each operation, so every call
 * works with a newly obtained session builder, tenant, mediator or loader. DBTransformer's static
 * status event is forwarded through this instance's own StatusMessage from construction until
 * Dispose, so a caller must dispose the instance to stop receiving messages and to release the
 * subscription.
 */
using MediatR;

using Microsoft.Extensions.Logging;

using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.OM;
using Pelrobex.JobDefinition;
using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.DBEvolution;
using Pelrobex.Utils.DBEvolution.Samples;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Windows.Implementation;

using System;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ImanAdminConsole.Services
{
    /// <summary>
    /// Database version/compatibility probing plus the schema-transformer and
    /// sample-data operations.
    /// </summary>
    public sealed class DatabaseAdmin : IDatabaseAdmin, IDisposable
    {
           /// <summary>
           /// Factories rather than instances: each is called inside an operation and the result is
           /// never stored, so no session builder or mediator is kept on the instance after the
           /// call that used it.
           /// </summary>
           private readonly Func<ISessionBuilder> _sessionBuilderFactory;
        private readonly Func<ITenantInfo> _tenantInfoFactory;
        private readonly Func<IMediator> _mediatorFactory;
        private readonly Func<JobDefinitionLoader> _jobDefinitionLoaderFactory;

        private readonly ILogger<DatabaseAdmin> _logger;

        /// <summary>
        /// Initialised with an empty handler, so raising the event needs no subscriber.
        /// </summary>
        public event EventHandler<MessagingEventArgs> StatusMessage = delegate { };

        public DatabaseAdmin(
            Func<ISessionBuilder> sessionBuilderFactory,
            Func<ITenantInfo> tenantInfoFactory,
            Func<IMediator> mediatorFactory,
            Func<JobDefinitionLoader> jobDefinitionLoaderFactory,
            ILogger<DatabaseAdmin> logger)
        {
            _sessionBuilderFactory = sessionBuilderFactory;
            _tenantInfoFactory = tenantInfoFactory;
            _mediatorFactory = mediatorFactory;
            _jobDefinitionLoaderFactory = jobDefinitionLoaderFactory;
            _logger = logger;

            // DB transform/update messages arrive on DBTransformer's own event;
            // re-expose them on this class's StatusMessage.
            DBTransformer.StatusMessage += OnDbTransformerStatusMessage;
        }

        /// <summary>
        /// All three probes run over the one opened connection, which the using block closes even
        /// when a probe throws.
        /// </summary>
        public async Task<DatabaseProbe> ProbeAsync(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();

                SQLServerVersionEnum sqlVersion = PelrobexDatabaseUtilities.DetermineSQLVersion(connection);
                int compatibilityLevel = PelrobexDatabaseUtilities.DetermineCompatibilityLevel(connection);
                IManDBVersion dbVersion = IManDatabaseUtils.DetermineIManDBVersion(connection);

                return new DatabaseProbe(sqlVersion, compatibilityLevel, dbVersion);
            }
        }

        public async Task<IManDBVersion> DetermineDbVersionAsync(string connectionString)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                await connection.OpenAsync();
                return IManDatabaseUtils.DetermineIManDBVersion(connection);
            }
        }

        /// <summary>
        /// The NHibernate session opened below is disposed when the method returns, after CreateDB
        /// has finished; the caller's afterSchema callback is handed straight to DBTransformer.
        /// </summary>
        public IManDBVersion CreateDatabase(Action afterSchema)
        {
            _logger.LogInformation("Creating IMan database");

            IMediator mediator = _mediatorFactory();
            ISessionBuilder sessionBuilder = _sessionBuilderFactory();
            ITenantInfo tenantInfo = _tenantInfoFactory();

            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();

            IOnPremiseKeyAdmin encryptProvider = new WindowsEncryptProvider();

            using NHibernate.ISession session = sessionBuilder.OpenSession();
            HibernateRepository repository = new HibernateRepository(session, tenantInfo, new NHibernateQueryModelCache());
            return DBTransformer.CreateDB(repository, mediator, configurationProvider, encryptProvider, afterSchema);
        }

        public void UpdateDatabase(string connectionString, Action afterSchema)
        {
            _logger.LogInformation("Updating IMan database");

            ISessionBuilder sessionBuilder = _sessionBuilderFactory();
            ITenantInfo tenantInfo = _tenantInfoFactory();

            IOnPremiseKeyAdmin encryptProvider = new WindowsEncryptProvider();

            // Unlike CreateDatabase, the configuration here carries the caller's connection
            // string, which UpdateDB receives alongside the repository.
            WindowsConfigurationProvider configurationProvider = new WindowsConfigurationProvider
            {
                DBConnectionStringDotNet = connectionString
            };

            using NHibernate.ISession session = sessionBuilder.OpenSession();
            HibernateRepository repository = new HibernateRepository(session, tenantInfo, new NHibernateQueryModelCache());
            DBTransformer.UpdateDB(repository, configurationProvider, encryptProvider, afterSchema);
        }

        /// <summary>
        /// Builds the creator from a newly obtained loader and mediator and awaits it; the caller's
        /// progress reporter is passed to CreateSampleJobs unchanged.
        /// </summary>
        public async Task CreateSampleDataAsync(IProgress<string> progress)
        {
            _logger.LogInformation("Creating sample jobs");

            JobDefinitionLoader jobDefinitionLoader = _jobDefinitionLoaderFactory();
            IMediator mediator = _mediatorFactory();

            IConfigurationProvider configurationProvider = new WindowsConfigurationProvider();

            SampleDataCreator sampleDataCreator = new SampleDataCreator(
                jobDefinitionLoader, mediator, configurationProvider);

            await sampleDataCreator.CreateSampleJobs(progress);
        }

        /// <summary>
        /// Re-raises with this instance as sender, so listeners see the admin object instead of
        /// DBTransformer's sender; the event arguments pass through unchanged.
        /// </summary>
        private void OnDbTransformerStatusMessage(object sender, MessagingEventArgs e)
        {
            StatusMessage?.Invoke(this, e);
        }

        /// <summary>
        /// The event is static, so without this removal the handler would keep this instance
        /// reachable and forwarding messages after use.
        /// </summary>
        public void Dispose()
        {
            DBTransformer.StatusMessage -= OnDbTransformerStatusMessage;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using MediatR;
using Pelrobex.Data.Repository;
using Pelrobex.Utils.Cryptography;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.DBEvolution
{
    /// <summary>
    /// Creates the integration database at the current version, or brings an existing one up to it,
    /// on the database that the configuration's .NET connection string names. Progress is reported
    /// on the static StatusMessage event.
    /// </summary>
    public static class DBTransformer
    {
        /// <summary>
        /// The schema script of the current version and the ISO country rows, both embedded in this
        /// assembly.
        /// </summary>
        private const string CREATE_DB_SCRIPT = "CreateDB.sql";
        private const string ISO_COUNTRY_DATA = "ISOCOUNTRY.txt";
        private const string MASTER_DATABASE = "master";
        private const string DATABASE_EXISTS_SELECT = "SELECT COUNT(*) FROM sys.databases WHERE name = @name";
        private const string DATABASE_CREATE = "CREATE DATABASE [{0}]";

        public static event EventHandler<MessagingEventArgs> StatusMessage;

        /// <summary>
        /// Creates the database when the server lacks it, runs the schema script, hands over to
        /// afterSchema, then runs the steps that fill a new database. Returns the version the
        /// database is at afterwards.
        /// </summary>
        public static IManDBVersion CreateDB(HibernateRepository repository, IMediator mediator, IConfigurationProvider configurationProvider, IOnPremiseKeyAdmin encryptProvider, Action afterSchema)
        {
            PelrobexDatabaseUtilities databaseUtilities = new PelrobexDatabaseUtilities(configurationProvider);
            EnsureDatabaseExists(databaseUtilities.ConnectionString());

            using (SqlConnection connection = databaseUtilities.IntegrationManagerDatabase())
            {
                OnStatusMessage(null, new MessagingEventArgs(string.Format(DBEvolutionRsrc.DB_SCHEMA_STATUS, IManDatabaseUtils.DB_VERSION_CURRENT)));
                using (StreamReader script = new StreamReader(EmbeddedResources.Open(CREATE_DB_SCRIPT, typeof(DBTransformer).Assembly)))
                {
                    PelrobexDatabaseUtilities.ExecuteCommand(connection, script.ReadToEnd());
                }
                afterSchema?.Invoke();

                RunSteps(new List<IDbUpdate>
                {
                    new RaiseCompatibilityLevel(connection),
                    new UpdateISOUpdate(connection, ISO_COUNTRY_DATA),
                    new UpdateFunctions(repository, configurationProvider),
                    new InitialiseRSAKeyPair(encryptProvider),
                    new InitialiseAuthCertificates(encryptProvider),
                    new InitialiseHttpsCertificates(encryptProvider),
                    new RegisterOpenIdDictTables(encryptProvider)
                });
                return IManDatabaseUtils.DetermineIManDBVersion(connection);
            }
        }

        /// <summary>
        /// Only a database at the current version can be updated, as no script of an earlier
        /// version is shipped; any other version, or none, throws. The steps that may run again
        /// (compatibility level, functionh.xml migration, keys and certificates) then run, after
        /// afterSchema.
        /// </summary>
        public static void UpdateDB(HibernateRepository repository, IConfigurationProvider configurationProvider, IOnPremiseKeyAdmin encryptProvider, Action afterSchema)
        {
            using (SqlConnection connection = new PelrobexDatabaseUtilities(configurationProvider).IntegrationManagerDatabase())
            {
                IManDBVersion version = IManDatabaseUtils.DetermineIManDBVersion(connection);
                if (version != IManDatabaseUtils.DB_CURRENT_VER)
                {
                    throw new IManDatabaseVersionException(string.Format(UtilsRsrc.IMAN_DB_OUT_OF_RANGE, IManDatabaseUtils.DBVersions[version], IManDatabaseUtils.DB_VERSION_CURRENT));
                }
                afterSchema?.Invoke();

                RunSteps(new List<IDbUpdate>
                {
                    new RaiseCompatibilityLevel(connection),
                    new UpdateFunctions(repository, configurationProvider),
                    new InitialiseRSAKeyPair(encryptProvider),
                    new InitialiseAuthCertificates(encryptProvider),
                    new InitialiseHttpsCertificates(encryptProvider)
                });
            }
        }

        /// <summary>
        /// Runs the steps in order; the first that throws stops the rest.
        /// </summary>
        private static void RunSteps(IEnumerable<IDbUpdate> steps)
        {
            foreach (IDbUpdate step in steps)
            {
                step.Execute(OnStatusMessage);
            }
        }

        /// <summary>
        /// Connects to the server's master database with the same credentials and creates the
        /// database that the connection string names when it is not there.
        /// </summary>
        private static void EnsureDatabaseExists(string connectionString)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(connectionString);
            string database = builder.InitialCatalog;
            builder.InitialCatalog = MASTER_DATABASE;
            using (SqlConnection master = new SqlConnection(builder.ConnectionString))
            {
                master.Open();
                using (SqlCommand exists = new SqlCommand(DATABASE_EXISTS_SELECT, master))
                {
                    exists.Parameters.AddWithValue("@name", database);
                    if (Convert.ToInt32(exists.ExecuteScalar()) > 0)
                    {
                        return;
                    }
                }
                OnStatusMessage(null, new MessagingEventArgs(string.Format(DBEvolutionRsrc.DB_CREATE_STATUS, database)));
                // A name can't be a parameter: it is bracket-quoted, with closing brackets doubled.
                PelrobexDatabaseUtilities.ExecuteCommand(master, string.Format(DATABASE_CREATE, database.Replace("]", "]]")));
            }
        }

        private static void OnStatusMessage(object sender, MessagingEventArgs e)
        {
            StatusMessage?.Invoke(sender, e);
        }
    }
}

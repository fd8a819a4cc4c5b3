/*
 * Sets up a full set of sample records and jobs while showing progress in a modal status window.
 * Constructing the creator opens the window at once. CreateSampleJobs then stores, in order, a
 * mail server and the email group that refers to it, four system connectors, three database
 * connections, every job from the SAMPLE_JOBS list and one lookup. It hides the window whether or
 * not a step throws, and each record is built with fixed ids and stored through its own Update
 * call.
 */
using System;
using System.Data;

using Pelrobex.Utils;
using Pelrobex.Resources;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Entities;
using Pelrobex.JobDefinition.iMan.Entities;

using ImanAdminConsole.Properties;

namespace ImanAdminConsole
{
    /// <summary>
    /// Creates the sample data objects and sample jobs.
    /// </summary>
    internal class SampleDataCreator
    {
        /// <summary>
        /// Fixed ids: the mail server is stored under DEFAULT and the email group under EMAILGRP,
        /// and the group is linked to that server object.
        /// </summary>
        private const String MAIL_SERVER_ID = "DEFAULT";
        private const String EMAIL_GROUP_ID = "EMAILGRP";
        /// <summary>
        /// Status window owned by this instance; it is shown in the constructor and hidden only in
        /// the finally block of CreateSampleJobs, so if that method is never called the window
        /// stays open.
        /// </summary>
        private readonly UpdateModal _statusForm;
        /// <summary>
        /// The Global Session Builder 
        /// </summary>
        private ISessionBuilder _builder;

        /// <summary>
        /// The window opens here, before any work, so the init message shows during construction;
        /// the SAMPLE_JOBS field initialiser has already built all fourteen creators by the time
        /// this body runs.
        /// </summary>
        public SampleDataCreator()
        {
            _statusForm = new UpdateModal();
            _statusForm.SetTitle(IManAdminRsrc.SAMPLE_CREATE_MODAL_TITLE);
            _statusForm.Show();
            _statusForm.UpdateStatus(IManAdminRsrc.SAMPLE_CREATE_INIT);
            _builder = Pelrobex.Utils.OM.SessionBuilderFactory.GetBuilder(SessionBuilderType.EXTENDED);
        }

        /// <summary>
        /// returns if the Sample Jobs have Been created.
        /// </summary>
        public bool SampleJobsCreated
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// A List of Sample Job Creators to instantiate.
        /// </summary>
        private readonly SampleJobCreator[] SAMPLE_JOBS = { new SampleAccpacOEImport(),
                                                              new SampleAccpacExtractJob(),
                                                              new SampleAccpacARInvoiceImport(),
                                                              new SampleAccpacARReceiptImport(),
                                                              new SampleAccpacCPTimecardImport(),
                                                              new SampleAccpacIntCompanyExport(),
                                                              new SampleAccpacIntCompanyImport(),
                                                              new SampleAccpacPJCTimecardImport(),
                                                              new SampleSage200SOPImport(),
                                                              new SampleSage200ExtractJob(),
                                                              new SampleSage200SLInvoiceImport(),
                                                              new SampleSage200SOPInvoiceImport(),
                                                              new SampleSageCRMOpportunityImport(),
                                                              new SampleSageCRMExtractJob()
                                                          };

        /// <summary>
        /// Creates the sample email group, connectors, database connections,
        /// jobs and lookups.
        /// </summary>
        public void CreateSampleJobs()
        {
            // Order matters for the mail records, since the group holds the server created just
            // before it. No step catches its own errors: an exception from any record or job stops
            // everything after it and propagates to the caller, leaving records updated earlier as
            // they are, while finally still hides the window.
            try
            {
                _statusForm.UpdateStatus(IManAdminRsrc.SAMPLE_CREATE_CREATING_DATABASE_OBJECTS);
                // Create the sample email Group.
                CreateEmailGroup();
                // Create the sample System Connectors
                CreateSystemConnectors();
                // Create the sample Database Connections
                CreateDatabaseConnections();
                _statusForm.UpdateStatus(IManAdminRsrc.SAMPLE_CREATE_IMPORTING_JOBS);
                CreateJobs();
                CreateLookups();
            }
            finally
            {
                _statusForm.Hide();
            }
        }

        private void CreateLookups()
        {
            // Single lookup S200CUSTCONS reading UseConsolidatedBilling from SLCustomerAccount
            // filtered on CustomerAccountNumber. Its connection string is a fixed literal assigned
            // as is, not passed through Encryption.EncryptString like the database connection
            // strings below.
            var lookup = new Lookup()
            {
                Id = "S200CUSTCONS",
                Descrption = "Sage200 Customer Is Consolidated Lookup",
                IsInternal = false,
                SqlSelect = "UseConsolidatedBilling",
                SqlFrom = "SLCustomerAccount",
                SqlWhere = "CustomerAccountNumber = '%1'",
                ConnectionString = "B9B283E0E4279374B06F96E72C150493FF28D9D1A389431F",//SAMSAGE200
                InternalLookupTable = String.Empty
            };
            lookup.Update();
        }
        /// <summary>
        /// Creates each of the Sample Job Jobs
        /// </summary>
        private void CreateJobs()
        {
            // Runs the creators in SAMPLE_JOBS array order; the first one that throws stops the
            // loop, so creators later in the array produce no job.
            for (int i = 0; i < SAMPLE_JOBS.Length; i++)
            {
                SAMPLE_JOBS[i].CreateSampleDefinition();
            }
        }

        private void CreateEmailGroup()
        {
            // The server is created and updated first so the group can hold a reference to it.
            MailServer server = CreateEmailServer();
            EmailGroup group = new EmailGroup() { Id = EMAIL_GROUP_ID, Description = "Default Email Group", Server = server };
            group.Update();
        }

        private MailServer CreateEmailServer()
        {
            // Host and user name are empty and port is 0; the empty password is still run through
            // Encryption.EncryptString like the other passwords in this class.
            MailServer server = new MailServer()
            {
                EmailId = MAIL_SERVER_ID,
                Description = "Default Mail Server",
                Host = String.Empty,
                UserName = String.Empty,
                Password = Encryption.EncryptString(String.Empty),
                Port = 0,
                SSL = false,
                TLS = false
            };
            server.Update();
            return server;
        }

        private void CreateDatabaseConnections()
        {
            // Three records, SAMSAGE200, SAMSGE300LTD and SAMSGE300INC, each with the same
            // provider string encrypted before storing. The dbConn variable is reused, so each
            // Update has to come before the variable is reassigned or that record is never stored.
            DatabaseConnection dbConn = new DatabaseConnection()
            {
                Id = "SAMSAGE200",
                Description = "Sample Sage200 DemoData Connection",
                ConnectionString = Encryption.EncryptString("Provider=SQLNCLI10;Server=myServerAddress;Database=myDataBase;Uid=myUsername;Pwd=myPassword;")
            };
            dbConn.Update();

            dbConn = new DatabaseConnection()
            {
                Id = "SAMSGE300LTD",
                Description = "Sample Sage300 SAMLTD Connection",
                ConnectionString = Encryption.EncryptString("Provider=SQLNCLI10;Server=myServerAddress;Database=myDataBase;Uid=myUsername;Pwd=myPassword;")
            };
            dbConn.Update();

            dbConn = new DatabaseConnection()
            {
                Id = "SAMSGE300INC",
                Description = "Sample Sage300 SAMINC Connection",
                ConnectionString = Encryption.EncryptString("Provider=SQLNCLI10;Server=myServerAddress;Database=myDataBase;Uid=myUsername;Pwd=myPassword;")
            };
            dbConn.Update();
        }

        private void CreateSystemConnectors()
        {
            // Four connectors. SAMS300LTD and SAMS300INC share type and credentials and differ in
            // id, description and CompanyId. SAMSAGE200 uses the SAGE200 type and shares its id
            // with one of the database connections. SAMSAGECRM has no company and carries an
            // encrypted connection string instead. One variable is reused, so Update must run
            // before each reassignment.
            SystemConnector connector = new SystemConnector
            {
                Id = "SAMS300LTD",
                Descrption = "Sample Sage300 SAMLTD Connector",
                UserId = "ADMIN",
                Password = Encryption.EncryptString("ADMIN"),
                CompanyId = "SAMLTD",
                ConnectionString = String.Empty,
                ConnectorType = eSystemTypeEnum.ACCPAC,
                CustomAssembly = String.Empty
        };
            connector.Update();
            connector = new SystemConnector
            {
                Id = "SAMS300INC",
                Descrption = "Sample Sage300 SAMINC Connector",
                UserId = "ADMIN",
                Password = Encryption.EncryptString("ADMIN"),
                CompanyId = "SAMINC",
                ConnectionString = String.Empty,
                ConnectorType = eSystemTypeEnum.ACCPAC,
                CustomAssembly = String.Empty
            };
            connector.Update();
            connector = new SystemConnector
            {
                Id = "SAMSAGE200",
                Descrption = "Sample Sage200 Connector",
                UserId = "admin",
                Password = Encryption.EncryptString("admin"),
                CompanyId = "Sage200DemoData",
                ConnectionString = String.Empty,
                ConnectorType = eSystemTypeEnum.SAGE200,
                CustomAssembly = String.Empty
            };
            connector.Update();
            connector = new SystemConnector
            {
                Id = "SAMSAGECRM",
                Descrption = "Sample SageCRM Connector",
                UserId = "admin",
                Password = Encryption.EncryptString(""),
                CompanyId = String.Empty,
                ConnectionString = Encryption.EncryptString("http://localhost/CRM"), 
                ConnectorType = eSystemTypeEnum.SAGECRM,
                CustomAssembly = String.Empty
            };
            connector.Update();
        }


    }
}

/*
 * Checks the repository assembly's NHibernate mappings and the way its MediatR pipelines are
 * joined, without a database. One session factory is built lazily from FluentConfigurator's
 * configuration and shared by every caller. BuildContainer registers MediatR, the repository's
 * handlers and validators, the validation and transaction behaviours, and a per-scope ISession
 * opened on whatever DbConnection it is given. RepositoryDatabaseTests pass it a real
 * SqlConnection. The tests here pass a RecordingConnection, which records the transaction and
 * fails every command, so they can see how far a request reached the connection.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using FluentNHibernate.Mapping;
using FluentValidation;
using MediatR;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Dialect;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;
using Xunit;

namespace DataRepository.Tests
{
    /// <summary>
    /// The repository's mappings and its MediatR pipelines, joined as the services join them
    /// (handlers and pipelines from the repository assembly, resolved through ServiceFactory).
    /// No database: the session runs on a connection that records what happens to its transaction.
    /// </summary>
    public class RepositoryPipelineTests
    {
        /// <summary>
        /// Lazy builds the factory on first use, once, and shares it between this class's tests and
        /// BuildContainer callers in RepositoryDatabaseTests.
        /// </summary>
        private static readonly Lazy<ISessionFactory> Factory = new Lazy<ISessionFactory>(BuildSessionFactory);

        private static ISessionFactory BuildSessionFactory()
        {
            // The configuration the session builders use, with the database settings they add.
            var configuration = FluentConfigurator.FluentConfiguration(SessionBuilderType.ThreadStatic, null, null).BuildConfiguration();
            // KeywordsAutoImport None stops NHibernate from opening a connection to read reserved
            // words while the factory is built, so no server is needed here. Sessions receive
            // their connection explicitly in BuildContainer.
            configuration.DataBaseIntegration(db =>
            {
                db.ConnectionString = "Server=localhost;Database=IMAN";
                db.Dialect<MsSql2012Dialect>();
                db.KeywordsAutoImport = Hbm2DDLKeyWords.None;
            });
            return configuration.BuildSessionFactory();
        }

        [Fact]
        public void EveryClassMapBuildsIntoTheSessionFactory()
        {
            // Collects, for each concrete, closed type in the repository assembly that derives
            // from ClassMap<T>, the entity type T.
            var mappedTypes = typeof(HibernateRepository).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && !t.ContainsGenericParameters)
                .Select(MappedEntity)
                .Where(e => e != null)
                .ToList();

            // Pinned count: adding or removing a class map changes it, and this number must change
            // with it.
            Assert.Equal(61, mappedTypes.Count);
            // GetClassMetadata gives null for a type the factory did not map, so each ClassMap
            // must have reached the configuration.
            Assert.All(mappedTypes, t => Assert.NotNull(Factory.Value.GetClassMetadata(t)));
        }

        /// <summary>
        /// Walks the base-type chain and returns T from the first ClassMap&lt;T&gt; it finds. For
        /// example, a class XMap : ClassMap&lt;X&gt; yields X. Types without ClassMap&lt;&gt; in
        /// their chain yield null and are filtered out.
        /// </summary>
        private static Type MappedEntity(Type type)
        {
            for (var b = type.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(ClassMap<>))
                    return b.GetGenericArguments()[0];
            return null;
        }

        [Fact]
        public async Task ValidationPipelineRejectsAnInvalidRequestWithTheValidatorsMessage()
        {
            // A fresh connection per test, so the recorded transaction and command count belong to
            // this request alone.
            var connection = new RecordingConnection();
            using var container = BuildContainer(connection);

            var ex = await Assert.ThrowsAsync<ValidationException>(() =>
                container.Resolve<IMediator>().Send(new Pelrobex.Data.Repository.BasicAuth.AddUpdateCommand(null)));

            // Exactly one validation error is expected, carrying this message.
            Assert.Equal("Basic Authorisation is required", Assert.Single(ex.Errors).ErrorMessage);
            // Null transaction and zero commands show the request stopped in ValidationBehavior.
            // MediatR makes the first registered behaviour the outermost, so validation wraps the
            // transaction pipeline.
            Assert.Null(connection.Transaction);
            Assert.Equal(0, connection.Commands);
        }

        [Fact]
        public async Task TransactionPipelineRollsBackWhenTheHandlerFails()
        {
            var connection = new RecordingConnection();
            using var container = BuildContainer(connection);

            // The handler fails when NHibernate asks the connection for a command. Any exception
            // type is accepted because NHibernate may wrap the original one.
            await Assert.ThrowsAnyAsync<Exception>(() =>
                container.Resolve<IMediator>().Send(new Pelrobex.Data.Repository.EmailReadState.DeleteCommand("JOB1", "HASH")));

            // Dereferencing Transaction also proves one was begun. It must have been rolled back
            // and never committed.
            Assert.True(connection.Transaction.RolledBack);
            Assert.False(connection.Transaction.Committed);
        }

        /// <summary>
        /// Takes a DbConnection so that both the real SqlConnection and RecordingConnection fit.
        /// Every call builds a new container, which the caller disposes together with its session.
        /// </summary>
        internal static IContainer BuildContainer(DbConnection connection)
        {
            var builder = new ContainerBuilder();
            var repositoryAssembly = typeof(HibernateRepository).Assembly;
            builder.RegisterAssemblyTypes(typeof(IMediator).Assembly).AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(repositoryAssembly).AsClosedTypesOf(typeof(IRequestHandler<,>)).AsImplementedInterfaces();
            builder.RegisterAssemblyTypes(repositoryAssembly).AsClosedTypesOf(typeof(IValidator<>)).AsImplementedInterfaces();
            // Registration order sets pipeline order: ValidationBehavior, registered first,
            // becomes the outer behaviour around HibernateTransactionPipeline.
            builder.RegisterGeneric(typeof(ValidationBehavior<,>)).As(typeof(IPipelineBehavior<,>));
            builder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(IPipelineBehavior<,>));
            // MediatR resolves handlers and behaviours through this delegate. It resolves
            // IComponentContext again because Autofac's ctx is valid only during this registration
            // callback, while the returned delegate is used later.
            builder.Register<ServiceFactory>(ctx =>
            {
                var c = ctx.Resolve<IComponentContext>();
                return t => c.Resolve(t);
            });
            builder.RegisterType<NHibernateQueryModelCache>();
            builder.RegisterType<HibernateRepository>();
            builder.RegisterType<UserRolePermissionHelper>();
            // Tenant 1 matches the TENANTID the database tests seed.
            builder.RegisterInstance(new TenantInfo(1, "T1", "T1")).As<ITenantInfo>();
            // TestUser's id ADMIN matches the USERAUTH row seeded in RepositoryDatabaseTests.
            builder.RegisterInstance(new TestUser()).As<IUserProvider>();
            // One session per lifetime scope, opened on the supplied connection rather than from
            // the configured connection string. Resolving from the root container shares a single
            // session per container.
            builder.Register(_ => Factory.Value.WithOptions().Connection(connection).OpenSession()).As<ISession>().InstancePerLifetimeScope();
            return builder.Build();
        }

        private sealed class TestUser : IUserProvider
        {
            public string UserId => "ADMIN";
            /// <summary>
            /// Each read returns a new empty list, so the user has no roles.
            /// </summary>
            public System.Collections.Generic.List<string> Role => new System.Collections.Generic.List<string>();
        }

        /// <summary>A connection with no database behind it: transactions are recorded, commands fail.</summary>
        private sealed class RecordingConnection : DbConnection
        {
            /// <summary>
            /// Set on each BeginDbTransaction call, so only the latest transaction is kept. It
            /// stays null if none was begun.
            /// </summary>
            public RecordingTransaction Transaction { get; private set; }
            /// <summary>
            /// Counts every CreateDbCommand call, including the ones that then throw.
            /// </summary>
            public int Commands { get; private set; }
            public override string ConnectionString { get; set; } = string.Empty;
            public override string Database => "IMAN";
            public override string DataSource => "none";
            public override string ServerVersion => "0";
            /// <summary>
            /// Reports Open at all times, and Open and Close do nothing, so NHibernate uses the
            /// connection as given.
            /// </summary>
            public override ConnectionState State => ConnectionState.Open;
            public override void ChangeDatabase(string databaseName) { }
            public override void Close() { }
            public override void Open() { }

            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
            {
                // Stores and returns the same object, so a test can inspect the very transaction
                // NHibernate was given.
                return Transaction = new RecordingTransaction(this, isolationLevel);
            }

            protected override DbCommand CreateDbCommand()
            {
                // Incremented before the throw, so failed attempts are counted too.
                Commands++;
                throw new InvalidOperationException("No database behind this connection.");
            }
        }

        private sealed class RecordingTransaction : DbTransaction
        {
            private readonly DbConnection _connection;

            public RecordingTransaction(DbConnection connection, IsolationLevel isolationLevel)
            {
                _connection = connection;
                IsolationLevel = isolationLevel;
            }

            public bool Committed { get; private set; }
            public bool RolledBack { get; private set; }
            public override IsolationLevel IsolationLevel { get; }
            protected override DbConnection DbConnection => _connection;
            /// <summary>
            /// Only raises flags. Nothing prevents both Committed and RolledBack from being set if
            /// both methods are called.
            /// </summary>
            public override void Commit() => Committed = true;
            public override void Rollback() => RolledBack = true;
        }
    }
}

// 038's MediatR handlers and pipelines, registered as 008's TransformCoordinatorRegisterer
// (RegisterSessionBuilder, RegisterMediatrWithStaticMultiTenancy) and 062's AutofacBusinessModule join them,
// over the database the fixture creates through the SQL Server stand-in.
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Autofac.Multitenant;
using MediatR;
using ISession = NHibernate.ISession;
using Pelrobex.Data.Model.Counters;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.Counters;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;
using Pelrobex.Tenancy.Providers;
using Xunit;

namespace Database.Tests
{
    /// <summary>
    /// Its sessions come from the fixture's factory, so counters saved here stay in the
    /// collection's shared database.
    /// </summary>
    [Collection(nameof(DatabaseFixture))]
    public sealed class RepositoryMediatorTests
    {
        private readonly DatabaseFixture _fixture;

        public RepositoryMediatorTests(DatabaseFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The same CounterId is sent twice, so the second command must update the row. Each send
        /// runs in its own lifetime scope and therefore its own session, which is closed when the
        /// scope ends.
        /// </summary>
        [Fact]
        public async Task CounterSavedThroughItsCommandIsReadBackByItsQuery()
        {
            using var container = BuildContainer();
            using (var scope = container.BeginLifetimeScope())
                await scope.Resolve<IMediator>().Send(new AddUpdateCommand(new CounterDto { CounterId = "INV", Description = "Invoices", Prefix = "INV-", Step = 1, StartingValue = 100, CounterLength = 8 }));
            using (var scope = container.BeginLifetimeScope())
                await scope.Resolve<IMediator>().Send(new AddUpdateCommand(new CounterDto { CounterId = "INV", Description = "Sales invoices", Prefix = "SI-", Step = 2, StartingValue = 100, CounterLength = 8 }));

            // A third scope and session, so the counter is read from the database and not from a
            // cached entity.
            using (var scope = container.BeginLifetimeScope())
            {
                var counter = await scope.Resolve<IMediator>().Send(new GetCounterByIdRequest("INV"));
                // Step and CounterLength are cast to int so that the tuple compares against
                // integer literals.
                Assert.Equal(("Sales invoices", "SI-", 2, 100, 8), (counter.Description, counter.Prefix, (int)counter.Step, counter.StartingValue, (int)counter.CounterLength));
            }
        }

        private IContainer BuildContainer()
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<StaticMultitenantStrategy>().As<ITenantIdentificationStrategy>().SingleInstance();
            builder.RegisterType<TenantProvider>().As<ITenantProvider>().SingleInstance();
            // The tenant is read once and shared by every scope.
            builder.Register(c => c.Resolve<ITenantProvider>().GetTenant()).As<ITenantInfo>().SingleInstance();
            // RegisterSessionBuilder's ISession, on the fixture's factory (see DatabaseFixture.BuildSessionFactory).
            builder.Register(_ => _fixture.SessionFactory.OpenSession()).As<ISession>().OnRelease(s => s.Close()).InstancePerLifetimeScope();

            // Registers MediatR's own types, including the IMediator resolved in the tests.
            builder.RegisterAssemblyTypes(typeof(IMediator).GetTypeInfo().Assembly).AsImplementedInterfaces();
            // Handlers are registered as closed types of each open interface found in the
            // repository assembly, so MediatR can resolve them by their request types.
            foreach (var openType in new[] { typeof(IRequestHandler<,>), typeof(MediatR.Pipeline.IRequestExceptionHandler<,,>), typeof(MediatR.Pipeline.IRequestExceptionAction<,>), typeof(INotificationHandler<>) })
                builder.RegisterAssemblyTypes(typeof(HibernateRepository).Assembly).AsClosedTypesOf(openType).AsImplementedInterfaces();
            builder.RegisterType<NHibernateQueryModelCache>();
            builder.RegisterType<HibernateRepository>();
            builder.RegisterType<UserRolePermissionHelper>();
            // The four behaviours are registered as IPipelineBehavior<,>, so a request can pass
            // through all of them as well as its handler.
            builder.RegisterGeneric(typeof(MediatR.Pipeline.RequestPostProcessorBehavior<,>)).As(typeof(IPipelineBehavior<,>));
            builder.RegisterGeneric(typeof(HibernateTransactionPipeline<,>)).As(typeof(IPipelineBehavior<,>));
            builder.RegisterGeneric(typeof(SerializableRequestPipeline<,>)).As(typeof(IPipelineBehavior<,>));
            builder.RegisterGeneric(typeof(ValidationBehavior<,>)).As(typeof(IPipelineBehavior<,>));
            // MediatR resolves handlers and behaviours through this delegate. It captures the
            // IComponentContext resolved from ctx rather than ctx itself, because Autofac's ctx
            // may only be used during this registration call.
            builder.Register<ServiceFactory>(ctx =>
            {
                var c = ctx.Resolve<IComponentContext>();
                return t => c.Resolve(t);
            });
            return builder.Build();
        }
    }
}

/*
 * Background service that drains the work-item queue one item at a time. Items already cancelled
 * when dequeued get a Cancelled status pushed to clients and are dropped. Every other item gets
 * its own Autofac child scope carrying the item's auth header, tenant, per-tenant database
 * sessions and job-specific providers. The transform services are resolved from that scope and
 * handed to TransformProcessor.ProcessWorkItem. The scope is disposed when processing ends, and
 * any exception from an item is swallowed so the loop keeps going until shutdown.
 */
using Autofac;
using Autofac.Builder;
using Autofac.Core;
using Autofac.Multitenant;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Hosting;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Data.Transform;
using Pelrobex.Data.Transform.IOC;
using Pelrobex.InternalServices.Client;
using Pelrobex.InternalServices.DataService.Data;
using Pelrobex.InternalServices.DataService.Hubs;
using Pelrobex.InternalServices.DataService.Model;
using Pelrobex.JobDefinition.Data;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.AsyncUtils;
using System;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace Pelrobex.InternalServices.DataService.Services
{
    public class TransformProcessorHostedService : BackgroundService
    {
        private readonly ILifetimeScope _lifetimeScope;
        private readonly IBackgroundTaskQueue _taskQueue;
        private readonly IHubContext<DataServiceHub> _hubContext;
        private readonly ITransformCancellationRegistry _cancellationRegistry;
        /// <summary>
        /// Handed to RegisterWorkItemSessions for each item's child scope.
        /// </summary>
        private readonly ISessionBuilderCache _sessionBuilderCache;

        public TransformProcessorHostedService(
            ILifetimeScope lifetimeScope,
            IBackgroundTaskQueue taskQueue,
            IHubContext<DataServiceHub> hubContext,
            ITransformCancellationRegistry cancellationRegistry,
            ISessionBuilderCache sessionBuilderCache)
        {
            _lifetimeScope = lifetimeScope;
            _taskQueue = taskQueue;
            _hubContext = hubContext;
            _cancellationRegistry = cancellationRegistry;
            _sessionBuilderCache = sessionBuilderCache;
        }

        /// <summary>
        /// Registers the given tenant provider, the ISessionBuilder looked up in the cache by that
        /// tenant's id, and an NHibernate session opened once per lifetime scope. Each delegate
        /// runs only when its service is first resolved in the scope.
        /// </summary>
        public static void RegisterWorkItemSessions(ContainerBuilder builder, ITenantProvider tenantProvider, ISessionBuilderCache sessionBuilderCache) 
        {
            builder.Register(c => tenantProvider).As<ITenantProvider>().InstancePerLifetimeScope();

            //session factory per tenant
            builder.Register(c => sessionBuilderCache.Get(c.Resolve<ITenantProvider>().GetTenant().Id)).As<ISessionBuilder>().InstancePerLifetimeScope();

            // NHibernate session support
            builder.Register(c => c.Resolve<ISessionBuilder>().OpenSession())
                .As<NHibernate.ISession>()
                .InstancePerLifetimeScope()
                .OnRelease(instance => instance.Close());
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            await BackgroundProcessing(stoppingToken);
        }

        private async Task BackgroundProcessing(CancellationToken stoppingToken)
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // This call sits outside the try and waits while the queue is empty. On shutdown,
                // its OperationCanceledException leaves the loop and ExecuteAsync.
                var workItem = await _taskQueue.DequeueAsync(stoppingToken);

                // An item cancelled while waiting in the queue is never processed. Failures while
                // signalling are ignored, so the registration is still removed in finally and the
                // loop moves on.
                if (workItem.CancellationTokenSource.IsCancellationRequested)
                {
                    try
                    {
                        await TransformStatusSignaller.SendStatus(
                            _hubContext,
                            workItem.TenantProvider.GetTenant().Id,
                            workItem.JobDefinition.JobId,
                            workItem.TransformHash,
                            TransformStatusOptions.Cancelled);
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                    finally
                    {
                        _cancellationRegistry.Remove(workItem.CancellationKey, workItem.CancellationTokenSource);
                    }
                    continue;
                }

                // Any exception from building the scope, resolving services or processing is
                // swallowed, so one failing item does not stop the loop.
                try
                {
                    // Each work item gets its own child scope, so the instances registered below,
                    // including the opened sessions, are shared within that item and not across
                    // items.
                    using (var scope = _lifetimeScope.BeginLifetimeScope(builder =>
                    {
                        // Add the work item's client auth header provider to the builder. Scoped to the work item's job definition.
                        builder.Register<IClientAuthenticationHeaderProvider>(c => workItem.ClientAuthenticationHeaderProvider).InstancePerLifetimeScope();

                        RegisterWorkItemSessions(builder, workItem.TenantProvider, _sessionBuilderCache);

                        // Add the work item's job definition to the builder. Scoped to the work item's job definition.
                        builder.RegisterType<SessionProviderFactory>().WithParameters(new[]
                        {
                                new NamedParameter("jobId", workItem.JobDefinition.JobId),
                                new NamedParameter("designMode", true)
                        }).InstancePerLifetimeScope();

                        // Add custom session providers to the builder. Scoped to the work item's job definition.
                        // Opened on the resolving thread: this scope's instances are created under its lock, which
                        // a resolve from another thread would wait on forever.
                        builder.Register(c => c.Resolve<SessionProviderFactory>().GetSession().GetAwaiter().GetResult())
                            .As<ISession>()
                            .InstancePerLifetimeScope().OnPreparing(AutofacExtensions.ForwardParameters);

                        // Custom function loaders
                        builder.RegisterType<CustomScriptLoader>().InstancePerLifetimeScope();
                        builder.RegisterType<ConnectorFunctionRuntimeLoader>().As<ConnectorFunctionLoader>().InstancePerLifetimeScope();

                        builder.RegisterType<ManagedDatabaseConnectionFactory>().As<IManagedDatabaseConnectionFactory>().InstancePerLifetimeScope();
                    }))
                    {
                        // Resolved from the child scope so these services can depend on the item's
                        // registrations. The trace writer also receives the item's JobDefinition
                        // as a typed parameter.
                        var transformProcessExecuter = scope.Resolve<ITransformProcessExecuter>();
                        var transformCoordinatorFactory = scope.Resolve<ITransformCoordinatorFactory>();
                        var traceWriter = scope.Resolve<ITraceWriter>(new TypedParameter(typeof(Pelrobex.JobDefinition.JobDefinition), workItem.JobDefinition));

                        // Awaited inside the using, so the scope and the sessions it opened stay
                        // alive for the whole transform run.
                        await TransformProcessor.ProcessWorkItem(
                            workItem,
                            transformProcessExecuter,
                            transformCoordinatorFactory,
                            traceWriter,
                            _hubContext,
                            _cancellationRegistry);
                    }
                }
                catch (Exception) // ignored
                {
                }
            }
        }

        /// <summary>
        /// Defers entirely to BackgroundService, which cancels the stopping token seen by the loop
        /// and waits for ExecuteAsync or for the given token.
        /// </summary>
        public override async Task StopAsync(CancellationToken stoppingToken)
        {
            await base.StopAsync(stoppingToken);
        }
    }
}

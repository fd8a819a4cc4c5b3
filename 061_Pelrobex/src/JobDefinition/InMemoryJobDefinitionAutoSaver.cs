/*
 * Saves every loaded job definition in the in-memory store on a repeating timer, every 30 seconds
 * unless another interval is given. Each pass walks the tenants from the store and opens a child
 * Autofac scope that supplies that tenant's provider, session builder and database session. It
 * resolves a job-definition loader in that scope and saves each state that holds a definition. The
 * timer starts in the constructor and stops on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Autofac;
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository;
using Pelrobex.Log;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.AsyncUtils;
using Pelrobex.Utils.Services;
using ISession = NHibernate.ISession;
using ISessionBuilder = Pelrobex.Data.Repository.OM.ISessionBuilder;

namespace Pelrobex.JobDefinition
{
    public class InMemoryJobDefinitionAutoSaver : IDisposable
    {
        private const int AUTO_SAVE_TIME_MS = 30000;

        private readonly InMemoryJobDefinitionStore _store;
        private readonly ILifetimeScope _lifetimeScope;
        private readonly Pelrobex.Data.Repository.OM.ISessionBuilderCache _sessionBuilderCache;
        private System.Timers.Timer _timer;
        private bool _hasDisposed;

        public InMemoryJobDefinitionAutoSaver(ILifetimeScope lifetimeScope, InMemoryJobDefinitionStore store, Pelrobex.Data.Repository.OM.ISessionBuilderCache sessionBuilderCache, int autoSaveTimeMs = AUTO_SAVE_TIME_MS)
        {
            _lifetimeScope = lifetimeScope;
            _store = store;
            _sessionBuilderCache = sessionBuilderCache;

            // AutoReset keeps the timer firing every interval until Dispose stops it, and Elapsed
            // is raised on a thread-pool thread.
            _timer = new System.Timers.Timer(autoSaveTimeMs);
            _timer.AutoReset = true;
            _timer.Elapsed += Timer_Elapsed;
            _timer.Start();
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            AutoSaveAllDefinitions();
        }

        internal void AutoSaveAllDefinitions()
        {
            try
            {
                List<KeyValuePair<int, LoadedJobDefinitionsByTenant>> all = _store.GetAll();
                foreach (KeyValuePair<int, LoadedJobDefinitionsByTenant> item in all)
                {
                    // These registrations exist only in the child scope, so the session opens
                    // against the builder cached for this tenant's id and closes when the scope
                    // ends.
                    void AddSessionsForTenant(ContainerBuilder builder)
                    {
                        builder.Register(c => item.Value.TenantProvider).
                            As<ITenantProvider>().InstancePerLifetimeScope();

                        builder.Register(
                                c => _sessionBuilderCache.Get(c.Resolve<ITenantProvider>().GetTenant().Id)).
                            As<ISessionBuilder>().InstancePerLifetimeScope();

                        builder.Register(c => c.Resolve<ISessionBuilder>().OpenSession()).As<ISession>().
                            InstancePerLifetimeScope().OnRelease(instance => instance.Close());
                    }

                    using (ILifetimeScope scope = _lifetimeScope.BeginLifetimeScope(AddSessionsForTenant))
                    {
                        IJobDefinitionLoader jobDefinitionLoader = scope.Resolve<IJobDefinitionLoader>();
                        foreach (LoadedJobDefinitionState loadedJobDefinitionState in item.Value.LoadedJobDefinitionStates)
                        {
                            if (loadedJobDefinitionState.JobDefinition != null)
                            {
                                // Each async save is waited on synchronously, so definitions are
                                // saved one at a time within a pass.
                                Pelrobex.Utils.AsyncUtils.AsyncHelpers.RunSync(() =>
                                    jobDefinitionLoader.AutoSaveDefinition(loadedJobDefinitionState.JobDefinition));
                            }
                        }
                    }
                }
            }
            catch (InvalidOperationException)
            {
            }
            catch (Exception ex)
            {
                // Any other exception is written to the log, with configuration services built on
                // the spot, while InvalidOperationException is dropped silently. In both cases the
                // tenants after the failing one wait for the next pass.
                var configurationServices = new ConfigurationServices(new Pelrobex.Utils.FileSystem.Windows.FileSystem(),
                    new Pelrobex.Utils.Windows.Implementation.WindowsConfigurationProvider());
                UnhandledExceptionLogger.WriteExceptionToLog(ex, configurationServices);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag lets Dispose be called more than once, and the finalizer passes false, so
            // it never touches the timer.
            if (disposing && !_hasDisposed)
            {
                _hasDisposed = true;
                _timer.Stop();
                _timer.Dispose();
                _timer = null;
            }
        }

        ~InMemoryJobDefinitionAutoSaver()
        {
            Dispose(false);
        }
    }
}

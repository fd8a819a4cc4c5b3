using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils;
using Pelrobex.Utils.Model;

namespace Pelrobex.Data.Repository.OM
{
    /// <summary>
    /// Wraps per-call repository access. The session is unbound after each call, and a timer probes
    /// the database until it connects again after a connection-type failure.
    /// </summary>
    public class DurableNHibernateDbProxy : IDurableDbProxy, IDisposable
    {
        /// <summary>
        /// Retry delays in seconds, by failure count: the first failure waits 15, the second 30,
        /// and all later ones 60.
        /// </summary>
        private static readonly int[] _dbReconnectFallback = new[] { 15, 30, 60 };
        /// <summary>
        /// SQL error numbers treated as connection loss, on top of any error with severity 20 or
        /// higher.
        /// </summary>
        private static readonly HashSet<int> CONNECTION_ERROR_NUMBERS = new HashSet<int>()
                                                                        {
                                                                            -2, // Timeout expired.
                                                                            2, //SQL Server does not exist or access denied.
                                                                            20, // "The instance of SQL Server you attempted to connect to does not support encryption."
                                                                            53, // "A network-related or instance-specific error occurred while establishing a connection to SQL Server.  The server was not found or was not accessible." 
                                                                            64, // Named Pipes communication error.
                                                                            121, // A transport-level error has occurred when receiving results from the server. (provider: Named Pipes, error: 40 - Could not open a connection to SQL Server)
                                                                            232, // Named Pipes broken pipe on redirect.
                                                                            233, // "None of the connections processing the redirect is still active."
                                                                            258, // The timeout period elapsed while attempting to consume the pre-login handshake acknowledgement
                                                                            596, // Cannot continue the execution because the session is in the kill state.
                                                                            921, // "Database {0} is in the middle of recovery. Connections to the database are disallowed until recovery finishes" 
                                                                            1225, // "The remote computer refused the network connection."
                                                                            4060, // "Cannot open database {0} requested by the login."
                                                                            4221, // "Sql InstantiateAny experienced an error when attempting to get a worker to start a task."
                                                                            10053, // A transport-level error has occurred when receiving results from the server. (provider: TCP provider, error: 0 - An established connection was aborted by the software in your host machine.)
                                                                            10054, // "An existing connection was forcibly closed by the remote host"
                                                                            10060, // The server was not found or was not accessible.
                                                                            10061, // "A connection attempt failed because the connected party did not properly respond after a period, or established connection failed because the connected host has failed to respond."
                                                                            18456, // "Login failed for user reason: Server is in single user mode. Only one administrator can connect at this time."
                                                                            40197, // "An error occurred while processing your request.  Reference ID {0}
                                                                            40501, // The service is currently busy. Please retry the request after {0} seconds.
                                                                            40613 // Database {%.*ls} on server {%.*ls} is not currently available. Please retry the connection later. If the problem persists, contact customer support, and provide them the session tracing ID of {%.*ls}. 
                                                                        };
        /// <summary>
        /// 0 means no probe is running. It is set by CompareExchange so timer callbacks never
        /// overlap.
        /// </summary>
        private int _syncPoint = 0;
        private readonly NHibernateQueryModelCache _queryModelCache = new NHibernateQueryModelCache();
        private readonly ITenantProvider _tenantProvider;

        private readonly ISessionBuilder _builder;

        private const byte CONNECTION_ERROR_MIN_SEVERITY = 20;
        private Timer _dbReconnectTimer;
        private int _dbReconnectCnt = 0;
        private DbReconnectEventHandler _connectionChanged;
        /// <summary>
        /// Last non-faulted status, replayed to new subscribers. It stays null until the first
        /// Connected or Disconnected.
        /// </summary>
        private DurableDbReconnectEventEnum? _connectionStatus;
        /// <summary>
        /// Starts at Disconnected, so an initial Disconnected raises no event, while a first
        /// Connected does.
        /// </summary>
        private DurableDbReconnectEventEnum _lastStatus = DurableDbReconnectEventEnum.Disconnected;

        public DurableNHibernateDbProxy(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            _tenantProvider = tenantProvider;
            _builder = CreateBuilder(tenantProvider, configurationProvider);
            // Due time 0 with no period: probe once immediately. A retry period is set only after
            // a connection failure.
            _dbReconnectTimer = new Timer(_dbStartupTimer_Elapsed, null, 0, Timeout.Infinite);
        }

        public event DbReconnectEventHandler ConnectionChanged
        {
            add
            {
                _connectionChanged += value;
                // A late subscriber receives the current status at once instead of waiting for the
                // next change.
                if (_connectionStatus != null)
                    value(this, new DurableDbReconnectEventArgs(_connectionStatus.Value));
            }
            remove { _connectionChanged -= value; }
        }

        public async Task<T> Retrieve<T>(object entityId)
        {
            try
            {
                return await GetRepository().Retrieve<T>(entityId, false, null);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                // The session is always unbound, even on failure, so the next call on this thread
                // gets a new one.
                CloseSession(_builder);
            }
        }

        public async Task<T> Retrieve<T>(object entityId, bool throwNoRetrieve)
        {
            try
            {
                // Calls the three-argument overload, which unbinds too. The session is therefore
                // unbound twice; the second attempt is swallowed by CloseSession.
                return await Retrieve<T>(entityId, throwNoRetrieve,
                    String.Format(RepositoryRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId));
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                CloseSession(_builder);
            }
        }

        public async Task<T> Retrieve<T>(object entityId, bool throwNoRetrieve, string noRetrieveExceptionMsg)
        {
            try
            {
                var entity = await GetRepository().Retrieve<T>(entityId, false, null);
                // The message argument is ignored: the message is always built from the type name
                // and id.
                if (entity == null && throwNoRetrieve)
                    throw new NoMatchingEntityException(
                        String.Format(RepositoryRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId));

                return entity;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                CloseSession(_builder);
            }
        }

        public async Task<IList<T>> RetrieveAll<T>()
        {
            try
            {
                var entities = await GetRepository().RetrieveAll<T>();
                // Materialised before the finally block unbinds the session.
                return entities.ToList();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                CloseSession(_builder);
            }
        }

        public async Task Delete(DomainObject entity)
        {
            try
            {
                await GetRepository().Delete(entity);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                CloseSession(_builder);
            }
        }

        public async Task<DomainObject> Insert(DomainObject entity)
        {
            try
            {
                await GetRepository().Insert(entity);
                return entity;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                CloseSession(_builder);
            }
        }

        /// <summary>
        /// The session is deliberately not closed here because the IQueryable runs later. The
        /// caller must call CloseSession when done.
        /// </summary>
        public System.Linq.IQueryable<T> Query<T>() where T : DomainObject
        {
            try
            {
                return GetRepository().Query<T>();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
        }



        public ISession Session => GetSession();

        public void CloseSession()
        {
            CloseSession(_builder);
        }


        private HibernateRepository GetRepository()
        {
            return new HibernateRepository(GetSession(), _tenantProvider.GetTenant(), _queryModelCache);
        }
        private ISession GetSession()
        {
            return _builder.CurrentSession;
        }
        /// <summary>
        /// Failures are swallowed so they cannot replace the exception being handled. The builder
        /// argument is unused; _builder is always used.
        /// </summary>
        private void CloseSession(ISessionBuilder builder)
        {
            try
            {
                (_builder as ThreadStaticSessionBuilder).UnbindSession();
            }
            catch (Exception)
            {
            }
        }
        private void _dbStartupTimer_Elapsed(object state)
        {
            // If another probe is still running, this tick is skipped rather than queued.
            var v = Interlocked.CompareExchange(ref _syncPoint, 1, 0);
            if (v == 0)
            {
                try
                {
                    using (var session = _builder.OpenSession())
                    {
                        if (session.Connection.State == ConnectionState.Open)
                        {
                            // On success the timer is stopped and the backoff reset, so the next
                            // failure starts again at 15 seconds.
                            _dbReconnectTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                            _dbReconnectCnt = 0;
                            RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Connected);
                        }
                    }
                }
                catch (Exception ex)
                {
                    HandleException(ex);
                }
                finally
                {
                    // Released in finally so a failed probe never blocks later ticks.
                    _syncPoint = 0;
                }
            }
        }
        /// <summary>
        /// Called both from data calls and from the probe. Only connection-type errors start or
        /// extend reconnect attempts; others are reported as Faulted.
        /// </summary>
        public void HandleException(Exception ex)
        {
            if (!IsSQLConnectionException(ex))
            {
                RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Faulted, ex);
            }
            else
            {
                RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Disconnected, ex);
                int cnt = 0;
                // Upper bound is 2, so any count of 2 or more uses the 60-second delay.
                int max = _dbReconnectFallback.GetUpperBound(0);
                if (_dbReconnectCnt > max)
                    cnt = _dbReconnectFallback[max];
                else cnt = _dbReconnectFallback[_dbReconnectCnt];
                // Sets both due time and period, so probing repeats at this interval until a probe
                // succeeds.
                _dbReconnectTimer.Change(cnt * 1000, cnt * 1000);
                _dbReconnectCnt++;
            }
        }
        private void RaiseConnectionChangeStatus(DurableDbReconnectEventEnum connectionState, Exception ex = null)
        {
            // Faulted is reported but not remembered, so replay to new subscribers shows only
            // Connected or Disconnected.
            if (connectionState != DurableDbReconnectEventEnum.Faulted)
                _connectionStatus = connectionState;
            // Repeated identical states raise nothing; only transitions notify subscribers.
            if (_lastStatus != connectionState)
            {
                _lastStatus = connectionState;
                _connectionChanged?.Invoke(this, new DurableDbReconnectEventArgs(_lastStatus, ex));
            }
        }

        internal static bool IsSQLConnectionException(Exception ex)
        {
            if (ex == null) return false;
            var sqlex = ex as SqlException;
            if (sqlex != null)
            {
                return (sqlex.Class >= CONNECTION_ERROR_MIN_SEVERITY || CONNECTION_ERROR_NUMBERS.Contains(sqlex.Number));
            }
            // Walks the InnerException chain because NHibernate usually wraps the SqlException. A
            // chain with no SqlException returns false.
            return IsSQLConnectionException(ex.InnerException);
        }
        private ISessionBuilder CreateBuilder(ITenantProvider tenantProvider, IConfigurationProvider configurationProvider)
        {
            return new ThreadStaticSessionBuilder(tenantProvider, configurationProvider);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                WaitHandle successfulTimerDispose = new AutoResetEvent(false);
                _dbReconnectTimer?.Dispose(successfulTimerDispose);
                // Waits at most half a second for a running probe callback, then continues
                // disposing anyway.
                successfulTimerDispose.WaitOne(500);
                _dbReconnectTimer = null;
            }
        }
    }
}

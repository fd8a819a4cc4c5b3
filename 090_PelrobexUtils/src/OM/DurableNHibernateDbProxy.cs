using NHibernate;
using Pelrobex.Utils.Entities;
using System;
using System.Data;
using System.Threading;

namespace Pelrobex.Utils.OM
{
    /// <summary>
    /// Extension methods for nHibernate sessions
    /// </summary>
    public static class TransactionExtensions
    {
        /// <summary>
        /// Perform a transaction, commit at the end
        /// </summary>
        /// <param name="session">the current session</param>
        public static ITransaction BeginSerializableTransaction(this ISession session)
        {
            // The caller owns the returned transaction and must commit or roll it back.
            return session.BeginTransaction(IsolationLevel.Serializable);
        }

        /// <summary>
        /// Perform a transaction, commit at the end
        /// </summary>
        /// <param name="session">The current session</param>
        public static void Commit(this ISession session)
        {
            // With no current transaction this does nothing, so calling it twice is harmless.
            var curTran = session.GetCurrentTransaction();
            if (curTran == null)
                return;
            curTran.Commit();
        }

    }


    /// <summary>
    /// Why Should you retrieve data, when you can have it chase you around
    /// a Data Base Proxy that handles reconnecting to the database
    /// automatically. If the client cannot connect to the database, it makes
    /// sure the client can reconnect back to the database and continue on
    /// its merry way without pausing for breath.
    /// </summary>
    /// <remarks>
    /// This class had Long Term Disposable issues
    /// http://msdn.microsoft.com/en-us/library/fddy1k7h.aspx
    /// </remarks>
    public class DurableNHibernateDbProxy : IDurableDbProxy, IDisposable
    {

        #region Variable delcaration


        /// <summary>
        /// Lock out the startup mechanism until its completed
        /// </summary>
        int _syncPoint;

        /// <summary>
        /// The Session Builder
        /// </summary>
        private ISessionBuilder _builder;

        /// <summary>
        /// Is the builder Open
        /// </summary>
        private bool _builderOpen;

        /// <summary>
        /// Timer
        /// </summary>
        private Timer _dbReconnectTimer;

        /// <summary>
        /// Drive the timer
        /// </summary>
        private static readonly int[] _dbReconnectFallback = new int[] { 15, 30, 60 };

        /// <summary>
        /// How many retries
        /// </summary>
        int _dbReconnectCnt;


        /// <summary>
        /// Status event
        /// </summary>
        /// 
        DbReconnectEventHandler _connectionChanged;

        /// <summary>
        /// initial status
        /// </summary>
        DurableDbReconnectEventEnum _lastStatus = DurableDbReconnectEventEnum.Disconnected;

        /// <summary>
        /// Set once a probe has reported a status, so only a known status is replayed to new
        /// subscribers.
        /// </summary>
        bool _statusKnown;

        
        #endregion

        /// <summary>
        /// Connect up the reconnectors
        /// </summary>
        public DurableNHibernateDbProxy ()
        {
            // Always uses the thread static builder, whatever SessionBuilderFactory.CurrentBuilder
            // is. A due time of 0 with an infinite period fires one connection probe straight
            // away. HandleException later switches the timer to periodic retries.
            this._builder   = SessionBuilderFactory.GetBuilder(SessionBuilderType.ThreadStatic);
            this._builderOpen = true;
            this._dbReconnectTimer = new System.Threading.Timer(_dbStartupTimer_Elapsed, null, 0, System.Threading.Timeout.Infinite);

        }

        #region Events
        ///<summary>
        ///Onstart
        ///</summary>
        public event DbReconnectEventHandler ConnectionChanged
        {
            add
            {
                //Called when you add an event in Designer
                this._connectionChanged += value;

                // Apply to late bindings
                if (value != null && _statusKnown)
                    value(this, new DurableDbReconnectEventArgs(_lastStatus));

            }

            remove
            {
                this._connectionChanged -= value;
            }
        }

        #endregion

        #region IDurableDBProxy Members


        /// <summary>
        /// Retrieve an entity By Id
        /// </summary>
        /// <typeparam name="T">The object retrieved</typeparam>
        /// <param name="entityId">The Id retrieved</param>
        /// <returns>the object retrieved</returns>
        public T Retrieve<T>(object entityId)
        {
            // Each member binds a thread session, routes failures through HandleException so SQL
            // errors schedule a reconnect, rethrows the original, and unbinds in finally. Returned
            // entities are detached once the session closes, so lazy members must be loaded before
            // use.
            try
            {
                //Retrieve the session from here directly and revert to the current thread session
                var session = GetSession(_builder);
                //Get it
                return session.Get<T>(entityId);
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                this.CloseSession(_builder);
            }
        }


        /// <summary>
        /// Retrieve an object based on its Id, throw an exception if not found
        /// </summary>
        /// <typeparam name="T">the object to retrieve</typeparam>
        /// <param name="entityId">the is of the object</param>
        /// <param name="throwNoRetrieve">Throw an exception only if truur</param>
        /// <returns>the object retrieved</returns>
        public T Retrieve<T>(object entityId, bool throwNoRetrieve)
        {
            try
            {
                // The three-argument overload has its own try/finally, so the session is unbound
                // there and again here. The second unbind does nothing because UnbindSession
                // checks HasBind first.
                return Retrieve<T>(entityId,throwNoRetrieve, string.Format(UtilsRsrc.NO_MATCHING_EXCEPTION,typeof(T).Name, entityId));
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                this.CloseSession(_builder);
            }
        }


        /// <summary>
        /// Retrieve an object based on its Id, throw an exception if not found
        /// </summary>
        /// <typeparam name="T">the object to retrieve</typeparam>
        /// <param name="entityId">the is of the object</param>
        /// <param name="throwNoRetrieve">Throw an exception only if truur</param>
        /// <returns>the object retrieved</returns>
        public T Retrieve<T>(object entityId, bool throwNoRetrieve, string noRetrieveExceptionMsg)
        {
            try
            {
                //Retrieve the session from here directly and revert to the current thread session
                var session = GetSession(_builder);
                //Get it from 
                var obj = session.Get<T>(entityId);
                //Check for match
                if (obj == null && throwNoRetrieve)
                    throw new NoMatchingEntityException(string.Format(UtilsRsrc.NO_MATCHING_EXCEPTION, typeof(T).Name, entityId));


                return obj;
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                this.CloseSession(_builder);
            }
        }




        /// <summary>
        /// Retrieve all the entities based on this type
        /// </summary>
        /// <typeparam name="T">Type of object to retrieve</typeparam>
        /// <returns>A collection of objects</returns>
        public System.Collections.Generic.IList<T> RetrieveAll<T>()
        {
            // No restrictions, so every row of T is loaded. An empty table gives an empty list.
            try
            {
                //Retrieve the session from here directly and revert to the current thread session
                var session = GetSession(_builder);
                //Get it from 
                return session.CreateCriteria(typeof(T)).List<T>();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                this.CloseSession(_builder);
            }

        }

        /// <summary>
        /// Delete an Item based on its Id
        /// </summary>
        /// <typeparam name="T">object to delete</typeparam>
        /// <param name="entityId">the associated ID</param>
        public void Delete<T>(object entityId)
        {
            // A missing id is ignored silently. The delete is flushed before the session is
            // unbound, so write failures reach the caller.
            try
            {
                
                //Retrieve the session from here directly and revert to the current thread session
                var session = GetSession(_builder);
                //Get it from 
                var obj = session.Get<T>(entityId);
                //Check for match
                if (obj == null)
                    return;
                //Delete the objecet
                session.Delete(obj);
                session.Flush();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }
            finally
            {
                this.CloseSession(_builder);
            }
        }

        /// <summary>
        /// Query interface
        /// </summary>
        /// <typeparam name="T">The type of object to get a queryable list of</typeparam>
        /// <returns>an IQueryable to enable constructing queries as lamdas</returns>
        public System.Linq.IQueryable<T> Query<T>()
        {
            // There is no finally here: the session stays bound so the deferred IQueryable can
            // still run. The caller must call CloseSession after enumerating.
            try
            {
                //Retrieve the session from here directly and revert to the current thread session
                var session = GetSession(_builder);
                //Get it from 
                return session.Query<T>();
            }
            catch (Exception ex)
            {
                HandleException(ex);
                throw;
            }

        }


        /// <summary>
        /// Retrieve the current rssion
        /// </summary>
        public ISession Session
        {
            get
            {
                // Leaves the session bound; the caller releases it with CloseSession.
                return GetSession(_builder);
            }
        }


        /// <summary>
        /// Closer the outer session
        /// </summary>
        public void CloseSession()
        {
            this.CloseSession(this._builder);
        }

        #endregion

        #region Private Methods



        /// <summary>
        /// Get the session
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>

        private ISession GetSession(ISessionBuilder builder)
        {
            // Runs on every call: opens a new session from SessionBuilderFactory.CurrentBuilder
            // and binds it, replacing any session already bound on this thread. The builder
            // argument only reads the bound session back.
            ThreadStaticSessionBuilder.BindSession();
            return builder.CurrentSession;
        }

        /// <summary>
        /// Close the session
        /// </summary>
        /// <param name="builder"></param>
        private void CloseSession(ISessionBuilder builder)
        {
            try
            {
                // Flushes and closes. Any exception from the flush or close is discarded, so
                // callers get no error for writes that fail here.
                ThreadStaticSessionBuilder.UnbindSession();
            }
            catch (Exception)
            {
                //Swallow it
            }
        }


        /// <summary>
        /// On Startup, fire up the auto reconnect attempts
        /// </summary>
        /// <param name="state"></param>
        private void _dbStartupTimer_Elapsed(object state)
        {
            
                //Seize a sync point
            int result = Interlocked.CompareExchange(ref _syncPoint, 1, 0);
            // CompareExchange gate: only one timer callback runs the probe at a time. Ticks that
            // find _syncPoint at 1 return at once instead of waiting.
            if(result == 0) 
            {


                //Code block in here so long running threads don't block reentrancy
                try
                {
                    //Retrieve the session
                    if (GetSession(this._builder).Connection.State == System.Data.ConnectionState.Open)
                    {
                        //Stop the Timer
                        _dbReconnectTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                        //Raise the connected event
                        RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Connected);
                    }

                }
                catch (Exception exception)
                {
                    //Raise exception status
                    HandleException(exception);
                }
                //Close the session if its opne
                finally
                {
                    // Unbinds the probe session so the timer thread does not keep an open session
                    // between ticks.
                    if (_builderOpen)
                        CloseSession(_builder);
                }

                // Reopens the gate for the next tick.
                _syncPoint = 0; // release next thread to enter
            }


           
        }

        /// <summary>
        /// Init the timer
        /// </summary>
        public void HandleException(Exception ex)
        {
            
            // Only SqlException counts as a lost connection. The retry delay grows per failure:
            // count 0 gives 15 s, 1 gives 30 s, 2 and above stay at 60 s. The timer repeats at
            // that interval until a probe sees an open connection and stops it. _dbReconnectCnt is
            // not reset on reconnect, so later outages go straight to 60 s.
            if (IsSQLConnectionException(ex))
            {
                //Raise event and set the state
                RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Disconnected);

                //Raise initial status
                int timeInterval = 0;

                //Pick a new time interval
                if (_dbReconnectCnt > (_dbReconnectFallback.GetUpperBound(0)))
                {
                    //Keep back into the mix with long intervals
                    timeInterval = (_dbReconnectFallback[_dbReconnectFallback.GetUpperBound(0)]);
                }
                else
                {
                    //Iterate to a longer interval to attempt a reconnect
                    timeInterval = _dbReconnectFallback[_dbReconnectCnt];
                }

                //Init the timer
                _dbReconnectTimer.Change(timeInterval * 1000, timeInterval * 1000);

                //Inc the counter
                _dbReconnectCnt++;
            }
            else
            {
                //Raise status exception
                RaiseConnectionChangeStatus(DurableDbReconnectEventEnum.Exception);
            }
        }

        /// <summary>
        /// Raise and maintain a connection state
        /// </summary>
        /// <param name="connectionState"></param>
        private void RaiseConnectionChangeStatus(DurableDbReconnectEventEnum connectionState)
        {

            //Debounce the state changes
            if (_lastStatus != connectionState)
            {
                // Fires only on a change of state; repeated reports of the same state are dropped.
                // Handlers run on the calling thread, which may be the timer thread.
                _lastStatus = connectionState;
                _statusKnown = true;
                //Raise event with value
                if (_connectionChanged != null)
                    _connectionChanged(this, new DurableDbReconnectEventArgs(_lastStatus));
            }
        }

        /// <summary>
        /// Check the exception cause
        /// </summary>
        /// <param name="ex">The exception</param>
        /// <returns>true if the exception is for a SQL exception</returns>
        private bool IsSQLConnectionException(Exception ex)
        {
            // A SqlException counts directly or when wrapped in an NHibernate ADOException.
            return ex is System.Data.SqlClient.SqlException
                || (ex is ADOException && ex.InnerException is System.Data.SqlClient.SqlException);
        }

        #endregion

        //Implement IDisposable.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Dispose(WaitHandle) signals the handle once running callbacks finish. The wait
                // is capped at 500 ms, so Dispose returns even if a probe is still running. If the
                // timer is already null, nothing signals the handle and the full 500 ms passes.
                System.Threading.WaitHandle timerWaitHandle = new System.Threading.AutoResetEvent(false);

                if(_dbReconnectTimer != null)
                    _dbReconnectTimer.Dispose(timerWaitHandle);

                timerWaitHandle.WaitOne(500);

                //Done
                this._dbReconnectTimer = null;
            
                // Note that this is not thread safe.
                // Another thread could start disposing the object
                // after the managed resources are disposed,
                // but before the disposed flag is set to true.
                // If thread safety is necessary, it must be
                // implemented by the client.
            }
        }
    }
}

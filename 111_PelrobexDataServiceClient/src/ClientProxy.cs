using Pelrobex.DataService.Model;
using System;
using System.Xml;

namespace Pelrobex.DataService.Client
{
    /// <summary>
    /// Return Proxy that exposes methods that can be used to execute Transform Jobs
    /// </summary>
    public class ClientProxy : IIntManDataService, IDisposable
    {
        private DataServiceProxy _proxy;

        public ClientProxy()
        {
        }

        private DataServiceProxy Proxy
        {
            get { if (_proxy == null) { _proxy = new DataServiceProxy();} return _proxy; }
        }

        /// <summary>
        /// Handles exit paths for all fault conditions on service calls.
        /// Re-starts / Re-Opens the connection if the faulted exception indicates that the service channel is irrecoverable e.g. the host has died.
        /// 
        /// This appoach might result in multiple calls on a host side service if the faulted exception indicates the the host died, but
        /// the service call had actually completed on the host before the host died. Not a big issue on the DataService side, as the service class
        /// instance is designed to be re-entrant.
        /// </summary>
        /// <param name="ex"></param>
        void HandleDataServiceCommFault(Exception ex)
        {
            // Without an existing proxy, or for errors that do not mark the channel as unusable,
            // no retry happens and the error is rethrown with a readable message.
            if ((_proxy == null) || (!_proxy.ShouldRestart(ex)))
            {
                throw new TransformProcessException(DataServiceProxy.GenerateExceptionMessage(ex));
            }

            try
            {
                // If reopening fails, the restart error supplies the message and the original call
                // error is kept as the inner exception.
                _proxy.TryRestartConnection();
            }
            catch (Exception innerEx)
            {
                throw new TransformProcessException(DataServiceProxy.GenerateExceptionMessage(innerEx), ex);
            }
        }


        /// <summary>
        /// This method can be used by the clients to determine the availability of DataServices
        /// as a pre-request before invoking a DataService call.
        /// </summary>
        public bool IsAlive()
        {
            try
            {
                return Proxy.OpenClient().IsAlive();
            }
            catch (Exception ex)
            {
                try
                {
                    HandleDataServiceCommFault(ex);
                    return Proxy.OpenClient().IsAlive();
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Create Job
        /// </summary>
        public void InitiateTransform(string jobId, string transformId, XmlDocument jobDefinitionNode)
        {
            Action executeServiceCall = () =>
            {
                Proxy.OpenClient().InitiateTransform(jobId, transformId, jobDefinitionNode);
            };

            try
            {
                // Only one retry is made: if the second attempt throws, that exception reaches the
                // caller directly without being translated.
                executeServiceCall();
            }
            catch (Exception ex)
            {
                HandleDataServiceCommFault(ex);
                // The call may run twice on the service if the first attempt completed before the
                // channel faulted.
                executeServiceCall();
            }
        }

        /// <summary>
        /// Gets execution results
        /// </summary>
        public DataSetResult GetTransformResults(string jobId, string transformId, DataSetFormat dataSetFormat)
        {
            Func<DataSetResult> executeServiceCall = () =>
            {
                return Proxy.OpenClient().GetTransformResults(jobId, transformId, dataSetFormat);
            };

            try
            {
                return executeServiceCall();
            }
            catch (Exception ex)
            {
                HandleDataServiceCommFault(ex);
                return executeServiceCall();
            }
        }

        /// <summary>
        /// Closes the session on the service, ignoring any failure.
        /// This should be called when a client is closed to prevent resource leaks.
        /// </summary>
        public void CloseSession()
        {
            try
            {
                // OpenClient creates a connection if none exists, so closing the session on an
                // unused client opens one first; every failure is swallowed.
                Proxy.OpenClient().CloseSession();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Closes the connection held by the proxy, which also ends the session on the service.
        /// If it doesn't work, doesn't care.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check avoids the Proxy property, which would open a connection only to
                // close it again.
                _proxy?.CloseConnection();
            }
        }

        ~ClientProxy()
        {
            Dispose(false);
        }
    }
}

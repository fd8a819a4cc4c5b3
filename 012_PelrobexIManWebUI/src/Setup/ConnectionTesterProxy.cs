/*
 * Wraps a WCF client for the connection-testing service over a net.tcp binding. The constructor
 * opens the channel at once, and OpenClient builds the factory and proxy only when no factory
 * exists, so repeated calls reuse one proxy. CloseConnection closes or aborts the factory and
 * clears both fields, letting the next OpenClient or TryRestartConnection build fresh ones;
 * ShouldRestart names the exceptions that call for this. A faulted proxy is aborted and replaced
 * from the same factory, and Dispose closes the connection.
 */
using System;
using System.ServiceModel;
using Pelrobex.Utils.Entities;
using Pelrobex.DataService;
using Pelrobex.Utils.WcfExtensions;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;

namespace Pelrobex.IManWebUI.Setup
{
    public class ConnectionTesterProxy : IDisposable 
    {
        private ChannelFactory<IConnectionTester> _channelFactory;
        private IConnectionTester _clientProxy;

        public ConnectionTesterProxy()
        {
            try
            {
                OpenClient();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Never returns normally; every path throws. Example: a TimeoutException becomes an
        /// EndpointNotFoundException with a prefixed message and the original as inner exception.
        /// </summary>
        public static string ReGenerateException(Exception ex)
        {
            string exception;

            if ((ex is EndpointNotFoundException || ex is TimeoutException))
            {
                exception = Exceptions.PRESENTER_PXY_END_PNT_EXCEPTION + ex.Message;
                throw new EndpointNotFoundException(exception, ex);
            }

            if (ex is System.ServiceModel.Security.MessageSecurityException)
            {

                // The inner exception's message is preferred because it carries the underlying
                // cause.
                if (ex.InnerException != null)
                {
                    exception = Exceptions.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.InnerException.Message;
                    throw new System.ServiceModel.Security.MessageSecurityException(exception);
                }
                else
                {
                    exception = Exceptions.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.Message;
                    throw new System.ServiceModel.Security.MessageSecurityException(exception);
                }
            }

            // The order of checks matters: EndpointNotFoundException and MessageSecurityException
            // both derive from CommunicationException, so the more specific branches must come
            // first.
            if (ex is CommunicationException)
            {
                exception = Exceptions.PRESENTER_PXY_GENERAL_COMM_EXCEPTION + ex.Message;
                throw new CommunicationException(exception);
            } 

            throw ex;
        }

        public IConnectionTester OpenClient()
        {
            if (_channelFactory == null)
            {
                CreateChannel();
            }
            return _clientProxy;
        }

        /// <summary>
        /// Reports Closed when no factory exists, including after CloseConnection.
        /// </summary>
        public CommunicationState ConnectionState()
        {
            if (_channelFactory != null)
            {
                return _channelFactory.State;
            }

            return CommunicationState.Closed;
        }

        public bool ShouldRestart(Exception ex)
        {
            return ex is System.ServiceModel.Security.MessageSecurityException || ex is CommunicationObjectFaultedException || ex is CommunicationObjectAbortedException;
        }

        public IConnectionTester TryRestartConnection()
        {
            //Dispose of all the Channel Factories and clients
            CloseConnection();
            //Try to create a new connection
            OpenClient();
            //return a new connection
            return _clientProxy;
        }

        /// <summary>
        /// With no factory, reading State throws; the catch finds null and does nothing, and
        /// finally still clears both fields.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                if (_channelFactory.State == CommunicationState.Faulted)
                {
                    _channelFactory.Abort();
                }
                else if (_channelFactory.State == CommunicationState.Opened)
                {
                    _channelFactory.Close();
                }
            }
            catch (Exception) // dont care about the exception
            {
                if (_channelFactory != null)
                {
                    _channelFactory.Abort();
                }
            }
            finally
            {
                _channelFactory = null;
                _clientProxy = null;
            }
        }

        private void CreateChannel()
      {
          DataServiceNetTcpBinding netTcp = new DataServiceNetTcpBinding();

          // Each proxy gets a one-minute operation timeout and this class's Faulted handler, both
          // in CreateChannel and after a fault.
          _channelFactory = new ChannelFactory<IConnectionTester>(netTcp, new EndpointAddress(ConnectionTester.ServiceUri));
          _channelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());

          _clientProxy = _channelFactory.CreateChannel();
          ((IContextChannel)_clientProxy).OperationTimeout = new TimeSpan(0, 1, 0);
          ((ICommunicationObject)_clientProxy).Faulted += new EventHandler(_channelFactory_Faulted);
      }

        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
            // recover from faulted channel  
            ((ICommunicationObject)sender).Abort();
            // The handler is registered on the proxy, which implements IConnectionTester, so a
            // faulted proxy is replaced with a new channel from the existing factory.
            if (sender is IConnectionTester)
            {
                _clientProxy = _channelFactory.CreateChannel();
                ((IContextChannel)_clientProxy).OperationTimeout = new TimeSpan(0, 1, 0);
                ((ICommunicationObject)_clientProxy).Faulted += new EventHandler(_channelFactory_Faulted);
            }
        }




        /// <summary>
        /// The finalizer passes false, so it does not close the factory; only Dispose does.
        /// </summary>
        ~ConnectionTesterProxy()
        {
            Dispose(false);
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseConnection();
            }
        }
        #endregion
    }
}

/*
 * Owns the WCF channel factory and client channel used to reach the meta-presenter service, and
 * classifies and rewraps communication failures for callers. The constructor opens the channel at
 * once. TryRestartConnection closes and reopens the channel and returns the new one, which callers
 * must adopt because the old channel is discarded. ShouldRestart decides which faults warrant a
 * reconnect, and ReGenerateException turns failures into exceptions whose messages start with a
 * user-facing prefix.
 */
using System;
using System.Web;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

using Pelrobex.DataService;
using Pelrobex.Utils;
using Pelrobex.Utils.WcfExtensions;
using Pelrobex.Connectors;
using Pelrobex.Utils.Logging;
using System.ServiceModel.Security;
using Pelrobex.Data.Transform;
using Pelrobex.IManWebUI.Resources;

namespace Pelrobex.IManWebUI
{
    public class ConnectorMetaPresenterProxy : IDisposable
    {
        #region constants
        private const string DATA_SVC_SERVICE_URI = "ConnectorMetaPresenter.svc";
        private const string DATA_SVC_BINDING_NAME = "metaSvcHttpBinding";
        #endregion

        #region fields
        private ChannelFactory<IConnectorMetaPresenter> _channelFactory = null;
        private IConnectorMetaPresenter _clientProxy = null;
        #endregion

        #region constructors
        /// <summary>
        /// Opening here means a constructed proxy has a channel unless construction throws; the
        /// catch rethrows the exception unchanged.
        /// </summary>
        public ConnectorMetaPresenterProxy()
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
        #endregion

        #region static methods
        /// <summary>
        /// Generic exception handler for the Connector Meta Presentor class to wrap interesting exceptions facilitating easier
        /// recognition by the end users
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string ReGenerateException(Exception ex)
        {
            // Every branch throws, so the declared string result is never returned; timeouts are
            // reported as endpoint-not-found, with the original kept as the inner exception.
            string exceptionMessage;
            if ((ex is EndpointNotFoundException) || (ex is System.TimeoutException))
            {              
                exceptionMessage = Exceptions.PRESENTER_PXY_END_PNT_EXCEPTION + ex.Message;
                throw new EndpointNotFoundException(exceptionMessage, ex);
            }
            else if (ex is System.ServiceModel.Security.MessageSecurityException)
            {
                // Prefers the inner exception's message when there is one.
                if (ex.InnerException != null)
                {
                    exceptionMessage = Exceptions.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.InnerException.Message;
                }
                else
                {
                    exceptionMessage = Exceptions.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.Message;
                }                
                throw new MessageSecurityException(exceptionMessage);
            }
            else if (ex is CommunicationException)
            {
                exceptionMessage = Exceptions.PRESENTER_PXY_GENERAL_COMM_EXCEPTION + ex.Message;
                throw new CommunicationException(exceptionMessage);
            }
            else
            {
                throw ex;
            }
        }
        #endregion

        #region IConnectorMetaPresenter members
        public IConnectorMetaPresenter OpenClient()
        {
            // A null factory marks the closed state, so this does nothing while a channel exists.
            if(_channelFactory == null)
            {
                CreateChannel();
            }
            return _clientProxy;
        }

        public CommunicationState ConnectionState()
        {
            if (_channelFactory != null)
            {
                return _channelFactory.State;
            }
            else
            {
                // No factory is reported as Closed, which is also the state after CloseConnection.
                return CommunicationState.Closed;               
            }
        }

        public bool ShouldRestart(Exception ex)
        {
            // Only these four fault types count as curable by a new channel; endpoint-not-found
            // and timeout errors are not among them.
            return (ex is MessageSecurityException) 
                    || (ex is CommunicationObjectFaultedException)
                    || (ex is CommunicationObjectAbortedException)
                    || (ex is ServerTooBusyException);
        }

        public IConnectorMetaPresenter TryRestartConnection()
        {            
            CloseConnection();
            OpenClient();
            return _clientProxy;
        }
        #endregion

        #region public methods
        /// <summary>
        /// Safely closes any exiting WCF connection
        /// </summary>
        public void CloseConnection()
        {
            try
            {
               // A faulted factory is aborted rather than closed, and a failure in Close sends
               // control to the catch, which aborts; a factory in any other state falls through
               // untouched. When the factory is already null, reading State throws and the catch
               // skips the abort, so a second call only clears the fields.
               if (_channelFactory.State == CommunicationState.Faulted)
               {
                   _channelFactory.Abort();
               }

               else if (_channelFactory.State == CommunicationState.Opened)
               {
                   var testConnection = _clientProxy;
                   _channelFactory.Close();
               }
            }
            catch (Exception)
            {
                if (_channelFactory != null)
                {
                    _channelFactory.Abort();
                }
            }
            finally
            {
                // Clearing both fields in finally means OpenClient builds a new factory next time,
                // whatever happened above.
                _channelFactory = null;
                _clientProxy = null;
            }
        }
        #endregion

        #region private methods
        /// <summary>
        /// Binding settings come from the configuration entry named by DATA_SVC_BINDING_NAME, and
        /// the binding's OpenTimeout also bounds every call on the channel; a Faulted handler is
        /// attached to the channel, not to the factory.
        /// </summary>
        private void CreateChannel()
        {
            //Configure channel binding
            var bind = new WSHttpBinding(DATA_SVC_BINDING_NAME);

            //Configure channel code
            _channelFactory = new ChannelFactory<IConnectorMetaPresenter>(bind, new EndpointAddress(ConnectorMetaPresenter.ServiceUri));

            //The exception marshalling behaviour supports passing of exception detail along the service channel
            _channelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());

            //Create the client proxy
            _clientProxy = _channelFactory.CreateChannel();

            //Apply the opentTimeout to this channel, this seems necessary!
            ((IContextChannel)_clientProxy).OperationTimeout = bind.OpenTimeout;

            ((ICommunicationObject)_clientProxy).Faulted += new EventHandler(_channelFactory_Faulted);
        }

        /// <summary>
        /// Aborts the faulted channel and, when it is a presenter channel, builds a replacement
        /// from the same factory with the same timeout and handler, so later OpenClient calls
        /// return the new channel without rebuilding the factory.
        /// </summary>
        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
            ((ICommunicationObject)sender).Abort();
            if (sender is IConnectorMetaPresenter)
            {
                _clientProxy = _channelFactory.CreateChannel();
                ((IContextChannel)_clientProxy).OperationTimeout = _channelFactory.Endpoint.Binding.OpenTimeout;
                ((ICommunicationObject)_clientProxy).Faulted += new EventHandler(_channelFactory_Faulted);
            }
        }

        #endregion

        #region IDisposable members
        /// <summary>
        /// The finalizer passes false, so it never closes the connection; only an explicit Dispose
        /// does.
        /// </summary>
        ~ConnectorMetaPresenterProxy()
        {
            Dispose(false);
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
                CloseConnection();
            }
        }
        #endregion
    }  
}

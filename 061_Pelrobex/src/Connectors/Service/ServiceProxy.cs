using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.WcfExtensions;

namespace Pelrobex.Connectors.Service
{
    /// <summary>
    /// A proxy class for creating a channel and cleaning up the channel upon disposing of this class.
    /// Use the OpenClient method to access the initialized channel. If any action
    /// has been taken to close the channel, it will be recreated when this method is called.
    /// We are relying on net.tcp to ensure that the connection (socket) remains open. 
    /// </summary>
    public class ServiceProxy : IServiceProxy, IDisposable
    {
        private const string DATA_SVC_SERVICE_URI = "ConnectorMetaPresenter.svc";
        private const string DATA_SVC_BINDING_NAME = "metaSvcHttpBinding";
        private const string CONNECTOR_PRESENTER_SVC_PATH = "MetaPresenter";
        /// <summary>
        /// The service URI for the data service
        /// </summary>
        public static Uri ServiceUri
        {
            get
            {
                string hostName = ConfigurationUtil.IManDataServiceURI().GetComponents(UriComponents.Host, UriFormat.Unescaped);
                int port = ConfigurationUtil.IManDataServiceURI().Port +1;
                return new UriBuilder("net.tcp", hostName, port, CONNECTOR_PRESENTER_SVC_PATH).Uri;
            }
        }

        /// <summary>
        /// Returns the exception re-generated. Use this method to give the
        /// consuming client the error as if it is happening in process
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        /// <exception cref="System.ServiceModel.EndpointNotFoundException"></exception>
        public static string ReGenerateException(Exception ex)
        {
            // This always throws, so the string return never yields a value. The test order
            // matters: EndpointNotFoundException and MessageSecurityException both derive from
            // CommunicationException and must be matched before it.
            if (ex is EndpointNotFoundException
                || ex is TimeoutException)
            {
                throw new EndpointNotFoundException(PresenterRsrc.PRESENTER_PXY_END_PNT_EXCEPTION + ex.Message, ex);
            } 
            else if (ex is MessageSecurityException)
            {
                // Prefers the inner exception's message when there is one.
                throw new MessageSecurityException(ex.InnerException != null
                    ? PresenterRsrc.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.InnerException.Message
                    : PresenterRsrc.PRESENTER_PXY_SESSION_TERM_EXCEPTION + ex.Message);
            } 
            else if (ex is CommunicationException)
            {
                // Any other CommunicationException, such as faulted or server-too-busy, becomes a
                // plain CommunicationException without the original attached.
                throw new CommunicationException(PresenterRsrc.PRESENTER_PXY_GENERAL_COMM_EXCEPTION + ex.Message);
            } 
            else
            {
                throw ex;
            }
        }

        private ChannelFactory<IConnectorMetaPresenter> _channelFactory;
        private IConnectorMetaPresenter _clientProxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceProxy"/> class.
        /// </summary>
        public ServiceProxy()
        {
            this.OpenClient();
        }

        /// <summary>
        /// Grabs the net.tcp service and returns it to the caller. The caller
        /// is responsible for checking if the channel is faulted or suspect in 
        /// that this method does not follow a strict cache mechanism. Only the latest
        /// created channel factory will be returned.
        /// </summary>
        /// <returns></returns>
        public IConnectorMetaPresenter OpenClient()
        {
            // Builds a channel only when no factory exists. CloseConnection nulls the factory, so
            // a call after it always creates a new one.
            if (_channelFactory == null)
            {
                CreateChannel();
            }
            return _clientProxy;
        }
        /// <summary>
        /// Determines whether the specified exception should cause a channel to restart.
        /// This is nothing more than determining if the specified exception is one provided by
        /// the WCF client e.g. CommunicationException, MessageSecurityException, ServerTooBusyException, etc.
        /// </summary>
        /// <param name="ex">The exception.</param>
        /// <returns></returns>
        public bool ShouldRestart(Exception ex)
        {
            // Every type listed derives from CommunicationException, which already covers
            // EndpointNotFoundException too. TimeoutException does not, so timeouts never trigger
            // a restart.
            return ex is MessageSecurityException
                || ex is CommunicationException 
                || ex is CommunicationObjectFaultedException
                || ex is CommunicationObjectAbortedException
                || ex is ServerTooBusyException;
        }

        /// <summary>
        /// Attempts to close the connection then open it again. This method is mostly
        /// called when an exception occurs on the client side (e.g. network went down) and
        /// you need to create a new connection channel.
        /// </summary>
        /// <returns></returns>
        public IConnectorMetaPresenter TryRestartConnection()
        {
            // Closing first is required: OpenClient builds a new channel only when the factory is
            // null.
            CloseConnection();
            OpenClient();
            return _clientProxy;
        }

        #region Private methods

        /// <summary>
        /// Creates the channel. Called initially by the constructor and called subsequently
        /// when a refresh of the channel is needed.
        /// </summary>
        private void CreateChannel()
        {
            DataServiceNetTcpBinding binding = new DataServiceNetTcpBinding();
            _channelFactory = new ChannelFactory<IConnectorMetaPresenter>(binding, new EndpointAddress(ServiceUri));
            _channelFactory.Endpoint.Behaviors.Add(new ExceptionMarshallingBehavior());
            // force the contract to respect a big dictionary of c# objects
            foreach (OperationDescription op in _channelFactory.Endpoint.Contract.Operations)
            {
                var dataContractBehavior =
                    op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior != null)
                {
                    // Lifts the client-side limit on objects per message for every operation in
                    // the contract.
                    dataContractBehavior.MaxItemsInObjectGraph = int.MaxValue;
                }
            }
            // Each call's timeout is set to the binding's OpenTimeout, and a fault swaps in a new
            // channel from the same factory.
            _clientProxy = _channelFactory.CreateChannel();
            ((IContextChannel)_clientProxy).OperationTimeout = binding.OpenTimeout;
            ((ICommunicationObject)_clientProxy).Faulted += new EventHandler(_channelFactory_Faulted);
        }

        /// <summary>
        /// Closes the connection and aborts if the channel factory is not in an Opened state.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                // Close on a faulted factory throws, so it is aborted instead. Factories in any
                // other state are simply dropped below.
                if (_channelFactory.State == CommunicationState.Faulted)
                {
                    _channelFactory.Abort();
                }
                else if (_channelFactory.State == CommunicationState.Opened)
                {
                    _channelFactory.Close();
                }
            }
            catch (Exception)
            {
                // Also reached when the factory is already null, because reading State then
                // throws. The null check prevents a second exception.
                if (_channelFactory != null)
                {
                    _channelFactory.Abort();
                }
            }
            finally
            {
                // Always cleared, even after an error, so the next OpenClient builds a fresh
                // factory and channel.
                _channelFactory = null;
                _clientProxy = null;
            }
        }

        /// <summary>
        /// Handles the Faulted of the _channelFactory control. On fault we need to abort
        /// and re-create the channel.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
            ((ICommunicationObject)sender).Abort();

            // The sender is the channel itself. Replacing it lets the next OpenClient return a
            // live channel without rebuilding the factory.
            if (sender is IConnectorMetaPresenter)
            {
                _clientProxy = _channelFactory.CreateChannel();
            }
        }
        #endregion

        #region IDisposable implementation
        
        ~ServiceProxy()
        {
            // Does nothing when called from the finalizer; the channel is closed only through
            // Dispose.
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

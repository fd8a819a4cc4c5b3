using Pelrobex.Utils.WcfExtensions;
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using Pelrobex.DataService.Model;
using Pelrobex.Utils;

namespace Pelrobex.DataService.Client
{
    /// <summary>
    /// Provides Connection To DataService
    /// </summary>
    public class DataServiceProxy : IDisposable
    {
        /// <summary>
        /// Null until CreateChannel runs and reset to null by CloseConnection, so a null factory
        /// means no live connection.
        /// </summary>
        private ChannelFactory<IIntManDataService> _channelFactory;
        private IIntManDataService _clientProxy;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataServiceProxy"/> class and establishes a connection to the DataService.
        /// </summary>
        public DataServiceProxy()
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
        /// Creates a useful message for the outward proxy exceptions
        /// Where it is known that the inner exception may have more useful information, the method will handle it.
        /// </summary>
        public static string GenerateExceptionMessage(Exception ex)
        {
            string data;

            if (ex is EndpointNotFoundException)
            {
                data = DataServiceClientRsrc.IMAN_DS_PXY_END_PNT_EXCEPTION + ex.Message;
            }
            else if (ex is MessageSecurityException)
            {
                if (ex.InnerException != null)
                {
                    data = DataServiceClientRsrc.IMAN_DS_PXY_SESSION_TERM_EXCEPTION + ex.InnerException.Message;
                }
                else
                {
                    data = DataServiceClientRsrc.IMAN_DS_PXY_SESSION_TERM_EXCEPTION + ex.Message;
                }
            }
            else if (ex is CommunicationException)
            {
                data = DataServiceClientRsrc.IMAN_DS_PXY_GENERAL_COMM_EXCEPTION + ex.Message;
            }
            else
            {
                data = ex.Message;
            }

            return data;
        }


        /// <summary>
        /// Open connection to the DataService
        /// Return a proxy that implements IIntManDataService
        /// </summary>
        public IIntManDataService OpenClient()
        {
            // The channel is created only when none exists; a faulted factory is still returned as
            // is until CloseConnection clears it.
            if (_channelFactory == null)
            {
                CreateChannel();
            }

            return _clientProxy;
        }

        /// <summary>
        /// Return Connection State
        /// </summary>
        public CommunicationState ConnectionState()
        {
            if (_channelFactory != null)
            {
                return _channelFactory.State;
            }
            else
            {
                // With no factory the state is reported as Closed, the same as after
                // CloseConnection.
                return CommunicationState.Closed;
            }
        }

        /// <summary>
        /// Indicates that the Proxy is no longer usable and should be restarted via TryRestartConnection
        /// This happens if the connection or host has gone away leaving proxy in a faulted state
        /// </summary>
        public bool ShouldRestart(Exception ex)
        {
            //This is a definitive exception from the comm layer that indicates the Proxy has been Aborted and is no longer usable.
            return ex is MessageSecurityException || ex is CommunicationObjectFaultedException;
        }

        /// <summary>
        /// Attempt to restart the connection by closing and re-opening
        /// </summary>
        public IIntManDataService TryRestartConnection()
        {
            // Closing first nulls the factory, which forces OpenClient to build a fresh factory
            // and channel.
            CloseConnection();
            OpenClient();
            return _clientProxy;
        }

        /// <summary>
        /// Close the current open connection
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                // A faulted factory cannot be closed gracefully, so it is aborted; states other
                // than Faulted or Opened are left alone before the fields are cleared.
                if (_channelFactory.State == CommunicationState.Faulted)
                {
                    _channelFactory.Abort();
                }
                else if (_channelFactory.State == CommunicationState.Opened)
                {
                    // The session is ended on the service before the factory closes, while the
                    // channel can still carry the call.
                    _clientProxy?.CloseSession();
                    _channelFactory.Close();
                }
            }
            catch (Exception)
            {
                // Any failure while closing falls back to Abort so the factory is released even if
                // the session call or Close throws.
                _channelFactory?.Abort();
            }
            finally
            {
                // Clearing both fields in finally means the next OpenClient always starts from
                // scratch, whatever happened above.
                _channelFactory = null;
                _clientProxy = null;
            }
        }

        /// <summary>
        /// Create the connection channel.
        /// </summary>
        private void CreateChannel()
        {
            // The address is read from configuration each time a channel is created, so a restart
            // picks up the current value.
            EndpointAddress endpoint = new EndpointAddress(ConfigurationUtil.IManDataServiceURI().AbsoluteUri);

            DataServiceNetTcpBinding binding = new DataServiceNetTcpBinding();

            _channelFactory = new ChannelFactory<IIntManDataService>(binding, endpoint);

            _clientProxy = _channelFactory.CreateChannel();

            ((IContextChannel)_clientProxy).OperationTimeout = binding.OpenTimeout;
        }

        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closes the connection, ending the session on the service where the channel is open
        /// and aborting the channel factory if that fails.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer passes false and closes nothing, because the factory may already have
            // been finalized by then.
            if (disposing)
            {
                CloseConnection();
            }
        }

        ~DataServiceProxy()
        {
            Dispose(false);
        }
    }
}

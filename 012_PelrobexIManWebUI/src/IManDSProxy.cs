/*
 * Wraps a WCF net.tcp channel to the data service together with the server session opened on it.
 * The constructor opens the channel and session at once. OpenClient returns the existing proxy
 * while a factory exists, and CloseConnection ends the session, closes or aborts the factory and
 * clears both fields, so TryRestartConnection is a close followed by a fresh open. Callers can use
 * ShouldRestart to decide whether a caught exception calls for that restart, and
 * GenerateExceptionMessage to turn it into user text.
 */
using System;
using System.ServiceModel;

using Pelrobex.DataService;
using Pelrobex.Utils;
using Pelrobex.IManWebUI.Resources;
using System.ServiceModel.Security;
using Pelrobex.Utils.WcfExtensions;
using System.ServiceModel.Channels;

namespace Pelrobex.IManWebUI
{
	public class IManDSProxy : IDisposable
	{
		private ChannelFactory<IIntManDataService> _channelFactory;
		private IIntManDataService _clientProxy;
		
        public IManDSProxy()
        {
			try
			{
				this.OpenClient();
			}
			catch (Exception)
			{
				throw;
			}
		}

        #region Static Functions

        /// <summary>
        /// The order of the tests matters: EndpointNotFoundException and MessageSecurityException
        /// both derive from CommunicationException, so testing the general type first would hide
        /// their specific prefixes. Any other exception yields its bare message.
        /// </summary>
        public static string GenerateExceptionMessage(Exception ex)
        {
            string strFaultReason;

            if (ex is EndpointNotFoundException)
            {
                strFaultReason = Exceptions.IMAN_DS_PXY_END_PNT_EXCEPTION + ex.Message;
            }
            else if (ex is MessageSecurityException)
            {
                // For security faults the inner exception's message is preferred when one exists.
                if (ex.InnerException != null)
                    strFaultReason = Exceptions.IMAN_DS_PXY_SESSION_TERM_EXCEPTION + ex.InnerException.Message;
                else
                    strFaultReason = Exceptions.IMAN_DS_PXY_SESSION_TERM_EXCEPTION + ex.Message;
            }
            else if (ex is CommunicationException)
            {
                strFaultReason = Exceptions.IMAN_DS_PXY_GENERAL_COMM_EXCEPTION + ex.Message;
            }
            else
            {
                strFaultReason = ex.Message;
            }
            return strFaultReason;
        }

        #endregion

        #region Class Functions

        public IIntManDataService OpenClient()
        {
            // The factory doubles as the "open" flag, so InitiateSession runs only when a new
            // channel is created, not on later calls.
            if (_channelFactory == null)
            {
                this.CreateChannel();
                
                // create session
                this._clientProxy.InitiateSession();
            }

            return this._clientProxy;
        }

        public CommunicationState ConnectionState()
        {
            // With no factory the connection reports Closed instead of failing.
            if (_channelFactory != null)
                return _channelFactory.State;
            else
                return CommunicationState.Closed;
        }

        public bool ShouldRestart(Exception ex)
        {
            return ex is MessageSecurityException || ex is CommunicationObjectFaultedException;
        }

        public IIntManDataService TryRestartConnection()
        {
            this.CloseConnection();
            this.OpenClient();
            return _clientProxy;
        }


        public void CloseConnection()
        {
            try
            {
                // A faulted factory cannot be closed gracefully, so it is aborted; on an opened
                // factory the session is closed first, then the factory.
                if (_channelFactory.State == CommunicationState.Faulted)
                {
                    _channelFactory.Abort();
                }
                else if (_channelFactory.State == CommunicationState.Opened)
                {
                    if (this._clientProxy != null)
                    {
                        this._clientProxy.CloseSession();
                    }
                    _channelFactory.Close();
                }
            }
            catch (Exception)
            {
                // Any failure while closing, including the State read when the factory is already
                // null, falls back to Abort whenever a factory exists.
                if (_channelFactory != null)
                {
                    _channelFactory.Abort();
                }
            }
            finally
            {
                // Both fields are cleared in every case, so the next OpenClient builds a new
                // channel and a new session.
                _channelFactory = null;
                _clientProxy = null;
            }
        }

        #endregion

        #region Private Functions

        private void CreateChannel()
        {
            // Approached to cater for dynamically configured endpoint uri (determined on start-up based on platform)
            DataServiceNetTcpBinding netTcpBinding = new DataServiceNetTcpBinding();

            // The endpoint address comes from ConfigurationUtil each time a channel is created,
            // not from static WCF configuration.
            this._channelFactory = new ChannelFactory<IIntManDataService>(
                netTcpBinding, 
                new EndpointAddress(ConfigurationUtil.IManDataServiceURI().AbsoluteUri)
            );

            this._clientProxy = this._channelFactory.CreateChannel();

            ((IClientChannel)this._clientProxy).OperationTimeout = netTcpBinding.OpenTimeout;
        }

        private void _channelFactory_Faulted(object sender, EventArgs e)
        {
        }

        #endregion

        #region IDisposable Members

        ~IManDSProxy()
        {
            // Finalization passes false and so does nothing; the connection is closed only through
            // Dispose.
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CloseConnection();
            }
        }

        #endregion
    }
}

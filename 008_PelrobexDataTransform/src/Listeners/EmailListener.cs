/*
 * Polls a mail server on a one-shot timer and raises Received with the listener's hash id when
 * messages match the subject, sender and attachment filters read from the transform's IO
 * controller. The constructor builds the server controller and the filter. Listen connects through
 * CheckConnection and starts the timer; each poll re-arms the timer when it finishes. Disconnect
 * disposes the timer, waiting for any running callback, before disconnecting the server. A failed
 * poll sets Status to fatality; the timer keeps firing afterwards, but polls do no work.
 */
using Pelrobex.JobDefinition;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Utils.Mail;
using System;
using System.Threading;

namespace Pelrobex.Data.Transform.Listeners
{
    [IOControllerTypeAttribute(IOControllerType.eEmailController)]
    public class EmailListener : IListener
    {
        /// <summary>
        /// Default poll period of 60000 ms, one minute.
        /// </summary>
        private const long POLL_INTERVAL_MS = 60000;

        private readonly IEmailServerControllerFactory _serverControllerFactory;
        private readonly string _hashId;
        private readonly TransformDefinition _tfmDef;
        private readonly long _pollIntervalMilliseconds;

        private string _lastError;
        private IEmailServerController _mailServer;
        private Timer _timer;
        private EmailConnectorFilter _mailFilter;

        public event ListenerEventHandler Received;

        public EmailListener(string hashId, TransformDefinition tfmDef, IEmailServerControllerFactory serverControllerFactory, long pollIntervalMilliseconds = POLL_INTERVAL_MS)
        {
            _serverControllerFactory = serverControllerFactory;
            Status = eConnectionChangeEnum.eDisconnected;
            _hashId = hashId;
            _tfmDef = tfmDef;
            _pollIntervalMilliseconds = pollIntervalMilliseconds;

            IOControllerDefinition ctrlDef = tfmDef.IOController;

            var mailServer = _mailServer;
            if (mailServer != null)
            {
                mailServer.Dispose();
                _mailServer = null;
            }

            string mailHost = _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST);
            _mailServer = _serverControllerFactory.CreateEmailServerController(mailHost, new NullTracerSlim());
            _mailFilter = new EmailConnectorFilter();
            _mailFilter.SubjectFilter = ctrlDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER);
            _mailFilter.FromFilter = ctrlDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER);
            _mailFilter.AttachmentFilter = ctrlDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER);

            _lastError = string.Empty;
        }

        public eConnectionChangeEnum Status
        {
            get;
            private set;
        }

        public void CheckConnection()
        {
            CheckInitialised();

            try
            {
                // Connects only when not already connected. Any failure, including one from the
                // Connected check, marks the listener fatal and is rethrown as
                // ConnectionFailureException carrying the original message.
                if (!_mailServer.Connected)
                {
                    _mailServer.Connect();
                }

                Status = eConnectionChangeEnum.eConnected;
            }
            catch (Exception ex)
            {
                Status = eConnectionChangeEnum.eFatality;
                throw new ConnectionFailureException(string.Format(TransformRsrc.EMAIL_LISTENER_CANT_CONNECT, Environment.NewLine, ex.Message));
            }
        }

        public bool Listen()
        {
            CheckInitialised();

            CheckConnection();

            if (_timer == null)
            {
                // The due time is the poll period and the period is Infinite, so the timer fires
                // once. PollForEmail re-arms it, which keeps polls from overlapping. A second
                // Listen reuses the existing timer.
                _timer = new Timer(PollForEmail, null, _pollIntervalMilliseconds, Timeout.Infinite);
            }

            return true;
        }

        public void Disconnect()
        {
            if (Status == eConnectionChangeEnum.eConnected)
            {
                // Changing Status first makes any poll that starts now skip the mail server.
                Status = eConnectionChangeEnum.eDisconnected;
                if (_timer != null)
                {
                    var signal = new AutoResetEvent(false);

                    // Dispose(WaitHandle) signals only after the timer is gone and any running
                    // callback has finished, so no poll uses the server after the Disconnect
                    // below.
                    _timer.Dispose(signal);
                    signal.WaitOne();
                    _timer = null;
                }
                _mailServer.Disconnect();
            }
        }

        private void PollForEmail(object state)
        {
            try
            {
                if (Status == eConnectionChangeEnum.eConnected)
                {
                    _mailServer.Reconnect();

                    // Are there any messages in the connector matching the filter?
                    if (_mailServer.Count(_mailFilter) > 0 && Received != null)
                    {
                        Received(this, new ListenerEventArgs(_hashId));
                    }
                }
            }
            catch (Exception)
            {
                // Any poll error, including one thrown by a Received handler, disconnects the
                // server and marks the listener fatal.
                _mailServer.Disconnect();
                Status = eConnectionChangeEnum.eFatality;
            }
            finally
            {
                try
                {
                    // Re-arms the one-shot timer after every poll, including failed ones.
                    _timer.Change(_pollIntervalMilliseconds, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                    // Disconnect has disposed the timer while this poll was running.
                }
            }
        }

        private void CheckInitialised()
        {
            // Guards CheckConnection and Listen against a missing transform definition.
            if (_tfmDef == null)
            {
                throw new ListenerNotInitialisedException(TransformRsrc.LISTENER_NOT_INITIALISED);
            }
        }
    }
}

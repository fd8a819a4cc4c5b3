/*
 * Watches a mail server for messages that match the configured filters and raises Received when
 * any are found. Initialise must run first: it builds the server controller and filters from the
 * transform definition. Listen then connects and starts a one-shot timer, and PollForEmail re-arms
 * that timer after every poll. Disconnect stops the timer and the server. The poll thread and the
 * caller share _status; a poll queries the server only while it reads eConnected.
 */
namespace Pelrobex.Data.Transform
{
	using System;
	using System.Threading;

	using Pelrobex.Globalisation;
	using Pelrobex.JobDefinition;
	using Pelrobex.Resources;
	using Pelrobex.Utils.Entities;
	using Pelrobex.Utils.Mail;
	using Pelrobex.Utils.OM;

    public class EmailListener : IListener
    {
        /// <summary>
        /// Default poll delay in milliseconds (60000, one minute); the three-argument Initialise
        /// replaces it.
        /// </summary>
        private long TimeIntervalMilliSeconds = 60000;
        private TransformDefinition _tfmDef = null;
        private string _lastError;
        private IEmailServerController _mailServer;
        private Timer _timer;
        private eConnectionChangeEnum _status = eConnectionChangeEnum.eDisconnected;
        private EmailConnectorFilter _mailFilter;
        private string _hashId;

        public event ListenerEventHandler Received;

        public void Initialise(string hashId, TransformDefinition tfmDef)
        {
            _tfmDef = tfmDef;
            _hashId = hashId;
            IOControllerDefinition ioDef = tfmDef.IOController;

            // A second Initialise disposes the earlier controller rather than leaving it open.
            if (_mailServer != null)
            {
                _mailServer.Dispose();
                _mailServer = null;
            }

            // CreateSettings reads the host from _tfmDef, so _tfmDef must be assigned before this
            // line.
            _mailServer = EmailServerControllerFactory.CreateEmailServerController(CreateSettings());
            _mailFilter = new EmailConnectorFilter();            
            _mailFilter.SubjectFilter = ioDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_SUBJECT_FILTER);
            _mailFilter.FromFilter = ioDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_FROM_FILTER);
            _mailFilter.AttachmentFilter = ioDef.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_ATTACH_FILTER);
            _lastError = string.Empty;
        }

        public void Initialise(string hashId, TransformDefinition tfmDef, long interval)
        {
            // Setting the interval before delegating means the timer uses it when Listen creates
            // the timer and on each re-arm.
            TimeIntervalMilliSeconds = interval;
            Initialise(hashId, tfmDef);
        }

        public eConnectionChangeEnum Status
        {
            get
            {
                return _status;
            }
        }

        public void CheckConnection()
        {
            // Connects only when not already connected; any failure sets eFatality and rethrows as
            // ConnectionFailureException carrying the original message.
            CheckInitialised();

            try
            {
                if (!_mailServer.Connected)
                {
                    _mailServer.Connect();
                }

                _status = eConnectionChangeEnum.eConnected;
            }
            catch (Exception e)
            {
                _status = eConnectionChangeEnum.eFatality;
                throw new ConnectionFailureException(string.Format(TransformRsrc.EMAIL_LISTENER_CANT_CONNECT,Environment.NewLine, e.Message));
            }
        }

        public bool Listen()
        {
            CheckInitialised();
            CheckConnection();

            if (_timer == null)
            {
                // A period of -1 fires once, and each poll re-arms the timer, so polls never
                // overlap; repeat Listen calls reuse the existing timer.
                _timer = new Timer(new TimerCallback(PollForEmail), null, this.TimeIntervalMilliSeconds, -1);
            }

            return true;
        }

        public void Disconnect()
        {
            // Only acts when the status is eConnected.
            if (Status == eConnectionChangeEnum.eConnected)
            {
                // Status changes first, so a poll that runs before the timer is gone skips the
                // mail query.
                _status = eConnectionChangeEnum.eDisconnected;

                if (_timer != null)
                {
                    // Dispose signals the handle once running callbacks finish, so no poll still
                    // uses the server when it is disconnected below.
                    WaitHandle waitHandle = new AutoResetEvent(false);
                    _timer.Dispose(waitHandle);
                    waitHandle.WaitOne();

                    _timer = null;
                }
                
                _mailServer.Disconnect();
            }
        }

        private EmailServer CreateSettings()
        {
            string hostName = _tfmDef.IOController.GetProperty(GlobalResources.XML_ATTR_EMAIL_IO_HOST);
            return HibernateQuery.Retrieve<EmailServer>(SessionBuilderFactory.CurrentBuilder, hostName, true);
        }

        private void PollForEmail(object state)
        {           
            int countEmails;
            try
            {
                if (Status == eConnectionChangeEnum.eConnected)
                {
                    countEmails = _mailServer.Count(_mailFilter);
                    // Raised once per poll whatever the count, carrying only the hash id, not the
                    // messages.
                    if (countEmails > 0)
                    {
                        if (Received != null)
                        {
                            Received(this, new ListenerEventArgs(_hashId));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // After a failure the status stays eFatality, so later re-armed polls skip the
                // query.
                _mailServer.Disconnect();
                _status = eConnectionChangeEnum.eFatality;
            }

            // Re-arms the timer after every poll, including failed ones, unless Disconnect has
            // disposed it meanwhile.
            try
            {
                _timer.Change(this.TimeIntervalMilliSeconds, -1);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// _tfmDef is set only by Initialise, so this rejects any use before it.
        /// </summary>
        private void CheckInitialised()
        {
            if (_tfmDef == null)
            {
                throw new ListenerNotInitialisedException(TransformRsrc.LISTENER_NOT_INITIALISED);
            }
        }
    }
}

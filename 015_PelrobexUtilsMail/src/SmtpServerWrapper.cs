using System;
using Pelrobex.Resources;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Log;
using Pelrobex.Utils.Model;

namespace Pelrobex.Utils.Mail
{
	/// <summary>
	/// Wraps a Chilkat MailMan for sending. The connection is opened and checked while the object
	/// is built, so a server that cannot be reached makes the constructor throw rather than the
	/// first send.
	/// </summary>
	public class SmtpServerWrapper : ISmtpServer, IDisposable
	{
		#region "Constants"

		private const int EMAIL_DEFAULT_PORT_SSL = 465;
		private const int EMAIL_DEFAULT_PORT_TLS = 25;
		private const int EMAIL_DEFAULT_PORT_SMTP = 25;
		private const int EMAIL_CONNECT_TIMEOUT = 10;

		#endregion

		#region "Private data members"

		private Chilkat.MailMan _mailServer;
		private readonly ITracerSlim _tracer;

		#endregion

		#region "Constructors"

		/// <summary>
		/// The tracer is stored before BindMailServer runs, because ActionSuccessful writes to it
		/// during connection.
		/// </summary>
		public SmtpServerWrapper(SmtpDto smtpSettings, ITracerSlim tracer)
		{
			_tracer = tracer;
			BindMailServer(smtpSettings);
		}

		#endregion

		#region "Public methods and properties"

		/// <summary>
		/// Also false after Dispose, which clears _mailServer.
		/// </summary>
		public bool IsConnected => _mailServer != null && _mailServer.IsSmtpConnected;


		/// <summary>
		/// Must not be called after Dispose, since _mailServer is then null.
		/// </summary>
		public void SendMail(Email email)
		{
			ActionSuccessful(_mailServer.SendEmail(email.GetEmail()));
		}

		#endregion


		#region "Private methods and properties"

		/// <summary>
		/// Called to configure the <see cref="Chilkat.MailMan"/> using the supplied SMTP settings.
		/// This will throw an <see cref="ChilkatException"/> if the component fails to open the connection.
		/// </summary>
		/// <param name="smtpSettings"></param>
		private void BindMailServer(SmtpDto smtpSettings)
		{

			//  Use common API calls to send via SMTP.
			_mailServer = new Chilkat.MailMan();
			ChilkatErrorHandler.HandleChilkatResult(_mailServer.UnlockComponent("CHILKAT_UNLOCK_CODE_PLACEHOLDER"), _mailServer);
			_mailServer.ConnectTimeout   = EMAIL_CONNECT_TIMEOUT;
			// Host must be non-null, because Trim on null throws.
			_mailServer.SmtpHost         = smtpSettings.Host.Trim();
			// Credentials are set only when supplied, and surrounding whitespace is dropped. For
			// example, " pw " is sent as "pw".
			if (!string.IsNullOrEmpty(smtpSettings.UserName))
			{
				_mailServer.SmtpUsername = smtpSettings.UserName.Trim();
			}
			if (!string.IsNullOrEmpty(smtpSettings.Password))
			{
				_mailServer.SmtpPassword = smtpSettings.Password.Trim();
			}

			int port = smtpSettings.Port;
			// SSL wins when both SSL and TLS are set. A port of 0 means use the default: 465 for
			// SSL, and 25 for both TLS and plain SMTP.
			if (smtpSettings.SSL)
			{
				_mailServer.SmtpSsl = true;
				if (port == 0) port = EMAIL_DEFAULT_PORT_SSL;
			}
			else if (smtpSettings.TLS)
			{
				_mailServer.StartTLS = true;
				if (port == 0) port = EMAIL_DEFAULT_PORT_TLS;
			}
			else if (port == 0)
			{
				port = EMAIL_DEFAULT_PORT_SMTP;
			}
			_mailServer.SmtpPort = port;
			
			// Open connection
			ActionSuccessful(_mailServer.OpenSmtpConnection());

			// Call noop to validate connection (it sends a lightweight command to server)
			ActionSuccessful(_mailServer.SmtpNoop());
		}


		/// <summary>
		/// A helper method to return indicate whether an action has been successful or not.
		/// Where not successful in addition to throwing an exception a trace message is output.
		/// </summary>
		/// <param name="success">True if the action was successful otherwise false.</param>
		/// <returns>The exact value supplied by the success parameter</returns>
		/// <exception cref="ChilkatException">The action failed.</exception>
		private bool ActionSuccessful(bool success)
		{
			// Display unsuccessful action
			string trace = ChilkatErrorHandler.GenerateTextMessage(_mailServer.LastErrorText);
			// The last Chilkat error text is traced on every call, including successful ones.
			_tracer.WriteTrace(TraceType.PlainText, TraceLevel.Trace, "SmtpTrace", trace);
			
			if (!success)
			{
				ChilkatErrorHandler.HandleChilkatResult(success, _mailServer);
			}
			return success;
		}

		#endregion

		#region IDisposable implementation

		~SmtpServerWrapper()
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
			// The finalizer does nothing, because the Chilkat object may already have been
			// finalized and cannot be used from here.
			if (!disposing) return;
			if (_mailServer == null) return;
			// Close SMTP connection
			ActionSuccessful(_mailServer.CloseSmtpConnection());
			// Clearing the field makes a second Dispose a no-op.
			_mailServer = null;
		}

		#endregion

	}
}

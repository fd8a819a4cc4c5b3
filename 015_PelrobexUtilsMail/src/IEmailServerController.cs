using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
	/// <summary>
	/// Controls one receiving mail server connection. Disposing it releases that connection.
	/// </summary>
	public interface IEmailServerController : IDisposable
	{
		/// <summary>
		/// Gets the connection status.
		/// </summary>
		bool Connected { get; }

		/// <summary>
		/// Opens a connection.
		/// </summary>
		void Connect();

		/// <summary>
		/// Closes the connection.
		/// </summary>
		void Disconnect();

		/// <summary>
		/// Closes the connection and then opens a new connection.
		/// </summary>
		void Reconnect();

		/// <summary>
		/// This method downloads the entire email, including attachments, into memory.
		/// After downloading the email it marks the email as 'seen' on the IMAP server.
		/// </summary>
		List<Email> RetrieveEmails();


		/// <summary>
		/// Retrieves emails based upon the supplied search filter. Any emails that match the search filter
		/// will be retrieved and their associated attachments saved to file.
		/// </summary>
		/// <param name="filter">An email connector filter containing the criterion for selecting emails.</param>
		List<Email> RetrieveEmails(EmailConnectorFilter filter);
		
		/// <summary>
		/// Returns a count of all emails found on the mail server for the currently selected folder.
		/// </summary>
		/// <returns></returns>
		int Count();

		/// <summary>
		/// Returns a count of all emails matching the supplied filter.
		/// </summary>
		/// <param name="filter">The filter to use to reduce the emails counted.</param>
		/// <returns>Returns a count of the number of emails.</returns>
		int Count(EmailConnectorFilter filter);

		/// <summary>
		/// Removes a single message that this controller retrieved.
		/// </summary>
		void DeleteMail(Utils.Mail.Email email);

		/// <summary>
		/// Removes each of the given messages from the server.
		/// </summary>
		void DeleteMails(List<Email> emails);

		/// <summary>
		/// Text of the most recent error reported by the server component.
		/// </summary>
		string LastErrorMessage { get; }
	}
}

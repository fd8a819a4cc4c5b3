namespace Pelrobex.Utils.Mail
{
	/// <summary>
	/// Builds Email objects, either empty for sending or from a received Chilkat message.
	/// </summary>
	public interface IEmailFactory
	{
		/// <summary>
		/// Creates an <see cref="Email"/> object that can be used for SMTP emails.
		/// It is pre-loaded with an inline stylesheet.
		/// </summary>
		/// <returns></returns>
		Email Create();

		/// <summary>
		/// Creates an <see cref="Email"/> that has been initialised by the supplied POP3 (RECV) email.
		/// </summary>
		/// <param name="email"></param>
		/// <returns></returns>
		Email Create(Chilkat.Email email);
	}
}

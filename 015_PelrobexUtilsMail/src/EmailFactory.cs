/*
 * Creates Email wrappers that share one template provider, either around a new UTF-8 message or
 * around an existing Chilkat message such as one fetched from a server.
 */
using Pelrobex.Log;

namespace Pelrobex.Utils.Mail
{
    public class EmailFactory : IEmailFactory
    {
        private IEmailTemplateProvider _emailTemplateProvider;

        public EmailFactory(IEmailTemplateProvider emailTemplateProvider)
        {
            _emailTemplateProvider = emailTemplateProvider;
        }
        public Email Create()
        {
            return new Email(_emailTemplateProvider);
        }

        public Email Create(Chilkat.Email email)
        {return new Email(email, _emailTemplateProvider);}
    }
}

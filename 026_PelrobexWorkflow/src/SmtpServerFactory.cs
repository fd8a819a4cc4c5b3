/*
 * Builds the SMTP server used for workflow mail once, from the first WorkflowOptions record, and
 * caches it in a static field for later calls.
 */
using System.Collections.Generic;

using NHibernate;
using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Mail;
using Pelrobex.Log;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    internal class SmtpServerFactory
    {
        private static ISmtpServer _serverWrapper;

        public static ISmtpServer SmtpServer
        {
            get 
            {
                // After the first successful build, the cached server is returned even if the
                // options change later.
                if (_serverWrapper == null)
                {
                    // get the mail server from the options:
                    IList<WorkflowOptions> optionsArray =
                        HibernateQuery.RetrieveAll<WorkflowOptions>(SessionBuilderFactory.CurrentBuilder);
                    // A missing options record, a missing mail server or one with an empty EmailId
                    // throws, and nothing is cached, so the next call tries again.
                    if (optionsArray.Count == 0)
                    { throw new WorkflowException(WorkflowRsrc.OPTIONS_NOT_DEFINED); }
                    MailServer server = optionsArray[0].MailServer;
                    if (server == null || string.IsNullOrEmpty(server.EmailId))
                    {
                        throw new WorkflowException(WorkflowRsrc.OPTIONS_SMTP_SERVER_NOT_DEFINED);
                    }
                    _serverWrapper = new Pelrobex.Utils.Mail.SmtpServerFactory(WorkflowServices.Resolve<MediatR.IMediator>(), WorkflowServices.ConfigurationServices)
                        .CreateSmtpServerController(server.EmailId, new NullTracerSlim());
                }
                return _serverWrapper; 
            }
        }
    }
}

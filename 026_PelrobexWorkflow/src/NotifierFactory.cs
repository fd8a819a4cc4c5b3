/*
 * Holds one shared WorkflowNotifier, created when the type is first used, which all workflow
 * actions use to notify users.
 */
using NHibernate;
using NHibernate.Criterion;

using Pelrobex.Utils.Entities;
using Pelrobex.Utils.OM;
using Pelrobex.Utils.Mail;

namespace Pelrobex.Workflow
{
    internal class NotifierFactory
    {
        private static readonly WorkflowNotifier _notifier = new WorkflowNotifier();

        public static WorkflowNotifier WorkflowNotifier
        {
            get { return _notifier; }
        }
    }
}

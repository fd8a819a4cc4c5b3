using Pelrobex.Utils.Entities;
using Pelrobex.Resources;

namespace Pelrobex.Workflow
{
    public interface IUserNotification
    {
        /// <summary>
        /// Must always be checked for null, non-null when this instrument is an authorisation instrument
        /// </summary>
        WorkflowDocument WorkflowDocument { get; }

        /// <summary>
        /// Returns the message text that is queued for the user and later emailed.
        /// </summary>
        string GetNotification();

        /// <summary>
        /// The status groups the message under a heading in the daily digest.
        /// </summary>
        WorkflowDocumentStatus GetNotificationType();     
    }
}

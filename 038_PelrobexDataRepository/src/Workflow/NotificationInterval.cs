/*
 * Notification timing choices, Immediate or Daily, numbered from 1.
 */
namespace Pelrobex.Data.Repository.Workflow
{
    public enum NotificationInterval
    {
        Immediate = 1,
        Daily = 2
    }
}

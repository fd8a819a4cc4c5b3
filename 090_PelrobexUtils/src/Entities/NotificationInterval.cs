namespace Pelrobex.Utils.Entities
{
    /// <summary>
    /// How often a workflow user is sent notifications.
    /// </summary>
    public enum NotificationInterval
    {
        Immediate = 1,
        Daily = 2
    }
}

/*
 * Lists four states; NotStarted is zero, so it is the default.
 */
namespace Pelrobex.IManWebUI.Setup
{
    public enum MailOAuthStatus
    {
        NotStarted = 0,
        InProgress = 1,
        OK = 2,
        Failed = 3,
    }

}

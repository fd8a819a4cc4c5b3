/*
 * Why ReadStateSelector chose a selection; several reasons can share one action.
 */
namespace Pelrobex.Utils.Mail
{
    public enum ReadStateReason
    {
        NoStoredPosition,
        MailboxChanged,
        UidValidityChanged,
        AlreadyUpToDate,
        StoredPosition,
        ProcessEverything,
        DesignMode,
        NoIdentity
    }
}

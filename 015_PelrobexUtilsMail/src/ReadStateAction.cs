/*
 * The four kinds of mail selection a ReadStateSelection can carry.
 */
namespace Pelrobex.Utils.Mail
{
    public enum ReadStateAction
    {
        ProcessNothing,
        ProcessUidRange,
        ProcessUnseen,
        ProcessPreviewWindow
    }
}

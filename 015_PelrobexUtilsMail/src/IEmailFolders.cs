/*
 * Contract returning a server's folders together with their hierarchy separator.
 */
namespace Pelrobex.Utils.Mail
{
    public interface IEmailFolders
    {
        MailFolderListing ListFolders();
    }
}

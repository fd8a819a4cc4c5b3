/*
 * Contract for moving a list of emails into a named folder.
 */
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public interface IEmailFolderMove
    {
        void MoveMails(List<Email> emails, string folder);
    }
}

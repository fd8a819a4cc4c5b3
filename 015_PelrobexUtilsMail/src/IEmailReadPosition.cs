/*
 * Contract for acknowledging a set of UIDs under one UID validity.
 */
using System.Collections.Generic;

namespace Pelrobex.Utils.Mail
{
    public interface IEmailReadPosition
    {
        void Acknowledge(long uidValidity, IEnumerable<long> uids);
    }
}

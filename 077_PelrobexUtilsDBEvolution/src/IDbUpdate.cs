/*
 * Defines one executable step that reports its progress through a MessagingEventArgs handler.
 */
using System;

namespace Pelrobex.Utils.DBEvolution
{
    interface IDbUpdate
    {
        void Execute(EventHandler<MessagingEventArgs> statusDelegate);
    }
}

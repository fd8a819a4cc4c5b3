/*
 * Abstract event data for a finished receive, pairing the async result with its typed message.
 */
#nullable enable
using System;

namespace Pelrobex.Utils.Messaging.Model
{
    public abstract class ReceiveCompleteEventArgsBase<T> : EventArgs
    {
        public abstract IAsyncResult AsyncResult { get; }
        public abstract IMessage<T> Message { get; }
    }
}

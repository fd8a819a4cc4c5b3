/*
 * Event data carrying one hash identifier, set at construction and exposed read-only through
 * HashId.
 */
using System;

namespace Pelrobex.Data.Transform
{
    public class ListenerEventArgs : EventArgs
    {
        private string _hash;
        public ListenerEventArgs(string hashId)
        {
            this._hash = hashId;
        }
        public string HashId { get { return this._hash; } }

    }
}

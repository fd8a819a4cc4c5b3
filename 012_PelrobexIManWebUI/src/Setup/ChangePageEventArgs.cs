/*
 * Carries the target page id for a page switch, plus the record id that page should open.
 */
using System;

namespace Pelrobex.IManWebUI.Setup
{
    public class ChangePageEventArgs : EventArgs
    {
        public string PageId { get; set; }

        public int CustomPropertySetId { get; set; }

        public string HttpListenerEndpointId { get; set; }

        public string WebUserId { get; set; }
    }
}

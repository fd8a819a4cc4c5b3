/*
 * Serializable record of one monitor tied to a job, with a TfmHash string, controller type,
 * enabled flag and last status text.
 */
using System;
using Pelrobex.Resources;

namespace Pelrobex.Data.Model.Monitor
{
    [Serializable]
    public class MonitorDto
    {
        public int MonitorId { get; set; }

        public string JobId { get; set; }

        public string TfmHash { get; set; }

        public IOControllerType Type { get; set; }

        public bool Enabled { get; set; }

        public string LastStatus { get; set; }
    }
}

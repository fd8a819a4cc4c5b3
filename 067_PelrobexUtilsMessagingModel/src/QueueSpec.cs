#nullable enable
using System;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A broker queue: its name, the topic it subscribes to, and its limits. A limit left null
    /// is not set.
    /// </summary>
    public class QueueSpec
    {
        public QueueSpec(string name)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public string Name { get; }

        public string? Topic { get; set; }

        public bool PersistentMessages { get; set; }

        public TimeSpan? MessageTimeToLive { get; set; }

        public int? MaxLength { get; set; }

        public TimeSpan? ExpiresWhenIdle { get; set; }
    }
}

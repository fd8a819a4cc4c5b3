#nullable enable
using System;
using System.Collections.Generic;

namespace Pelrobex.Utils.Messaging.Model
{
    /// <summary>
    /// A broker topic and the queues that each get a copy of what is sent to it.
    /// </summary>
    public class TopicSpec
    {
        public TopicSpec(string name, IReadOnlyList<QueueSpec> subscriptions)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Subscriptions = subscriptions ?? throw new ArgumentNullException(nameof(subscriptions));
        }

        public string Name { get; }

        public IReadOnlyList<QueueSpec> Subscriptions { get; }

        public bool PersistentMessages { get; set; }
    }
}

/*
 * Ties a record id to a list of keys; Clone gives the copy its own key list, filled with a clone
 * of each key.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.Connectors
{
    public class SpliceTrigger : ICloneable
    {
        public SpliceTrigger()
        {
            Keys = new List<SpliceTriggerKey>();
        }

        public string RecordId { get; set; }

        public List<SpliceTriggerKey> Keys { get; set; }

        /// <summary>
        /// The constructor starts the copy's Keys empty, so it ends up holding only the cloned
        /// keys, in the original order.
        /// </summary>
        public object Clone()
        {
            var c = new SpliceTrigger
            {
                RecordId = RecordId
            };

            foreach (SpliceTriggerKey k in Keys)
            {
                c.Keys.Add((SpliceTriggerKey)k.Clone());
            }

            return c;
        }
    }
}

/*
 * Holds a statement with its field replacement tokens, the record id it applies to, and an
 * iteration flag; there is no logic here.
 */
using System.Collections.Generic;

namespace Pelrobex.Data.Transform
{
    internal class TransformTaskListCacheItem
    {
        public List<TransformTaskFieldReplacement> Tokens { get; set; }

        public string Statement { get; set; }

        public string RecordId { get; set; }

        public bool RequiresIteration { get; set; }
    }
}

/*
 * Immutable serialisable value holding a child record id, child field name and child field hash,
 * all fixed by the constructor.
 */
using System;

namespace Pelrobex.JobDefinition
{
    [Serializable]
    public class RemovableExtraField
    {
        public RemovableExtraField(string childRecordId, string childFieldName, string childFieldHash)
        {
            ChildRecordId = childRecordId;
            ChildFieldName = childFieldName;
            ChildFieldHash = childFieldHash;
        }

        public string ChildRecordId { get;  }

        public string ChildFieldName { get;  }

        public string ChildFieldHash { get; }

    }
}

/*
 * Contract for entities that carry creation and update timestamps, an optional deletion timestamp,
 * and methods to mark and check them.
 */
using System;

namespace Pelrobex.Utils.Entities
{
    public interface ILifetimeBase
    {
        DateTimeOffset DateCreated { get; set; }
        DateTimeOffset DateUpdated { get; set; }
        DateTimeOffset? DateDeleted { get; set; }

        void MarkUpdated();
        void MarkDeleted();
        bool IsDeleted();
    }
}

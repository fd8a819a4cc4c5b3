/*
 * Contract for records with created, updated and nullable deleted timestamps, plus methods to mark
 * an update or a deletion and to check whether deleted.
 */
using System;

namespace Pelrobex.Data.Repository.LifetimeBases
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

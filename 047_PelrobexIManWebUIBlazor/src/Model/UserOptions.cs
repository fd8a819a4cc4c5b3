/*
 * Holds a user's display preferences: the transform, scheduler and audit log pane sizes, each null
 * when unset, and a theme name.
 */
namespace Pelrobex.IManWebUI.Blazor.Model
{
    using System;

    public class UserOptions
    {
        public double? TransformPaneSize { get; set; }
        public double? SchedulerPaneSize { get; set; }
        public double? AuditLogPaneSize { get; set; }
        public String Theme { get; set; }
    }
}

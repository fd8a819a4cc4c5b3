/*
 * Holds a settable static Autofac container reference, null until assigned.
 */
using Autofac;

namespace Pelrobex.InternalServices.AuditLog;

public static class ContainerProvider
{
    public static IContainer? Container { get; set; }
}

namespace Pelrobex.InternalServices.AuditLog.Services;

using Autofac;
using Pelrobex.Data.Model.AuditLogs;
using Model;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Tenancy.Model;

/// <summary>
/// Executes audit log queries for a specific tenant using Autofac lifetime scopes.
/// </summary>
public class AuditLogQueryExecutor : IAuditLogQueryExecutor
{
    private readonly ILifetimeScope _lifetimeScope;
    private readonly ISessionBuilderCache _sessionBuilderCache;

    /// <summary>
    /// Initializes a new instance of the <see cref="AuditLogQueryExecutor"/> class.
    /// </summary>
    /// <param name="lifetimeScope">Root Autofac lifetime scope to create tenant scopes from.</param>
    /// <param name="sessionBuilderCache">Cache of session builders mapped to tenants.</param>
    /// <exception cref="ArgumentNullException">Thrown when any parameter is null.</exception>
    public AuditLogQueryExecutor(ILifetimeScope lifetimeScope, ISessionBuilderCache sessionBuilderCache)
    {
        _lifetimeScope      = lifetimeScope      ?? throw new ArgumentNullException(nameof(lifetimeScope));
        _sessionBuilderCache = sessionBuilderCache ?? throw new ArgumentNullException(nameof(sessionBuilderCache));
    }

    /// <inheritdoc />
    public async Task ExecuteQueryAsync(
        string tenantId,
        AuditLogQueryParameters parameters,
        Func<IReadOnlyList<AuditLogDto>, Task> onBatchReceived,
        CancellationToken cancellationToken = default)
    {
        // Arguments are checked before any scope or session is created.
        if (string.IsNullOrWhiteSpace(tenantId))
            throw new ArgumentException("Tenant ID is required.", nameof(tenantId));
        if (parameters is null) throw new ArgumentNullException(nameof(parameters));
        if (onBatchReceived is null) throw new ArgumentNullException(nameof(onBatchReceived));

        // Disposing the scope closes both NHibernate sessions through their OnRelease handlers, so
        // the scope must outlive the whole query.
        using var scope = CreateTenantScope(tenantId);
        var queryService = scope.Resolve<IAuditLogQueryService>();

        // Awaited inside the using: returning the task unawaited would dispose the scope and its
        // sessions while batches are still being read.
        await queryService.ExecuteQueryAsync(parameters, onBatchReceived, cancellationToken);
    }

    /// <inheritdoc />
    public async Task<IEnumerable<AuditLogDto>> GetByInstanceIdAsync(
        string tenantId,
        string processId,
        long instanceId,
        CancellationToken cancellationToken = default)
    {
        if (string.IsNullOrWhiteSpace(tenantId))
            throw new ArgumentException("Tenant ID is required.", nameof(tenantId));
        if (string.IsNullOrWhiteSpace(processId))
            throw new ArgumentException("Process ID is required.", nameof(processId));

        using var scope = CreateTenantScope(tenantId);
        var queryService = scope.Resolve<IAuditLogQueryService>();

        // Awaited before the scope is disposed, so the query runs while its sessions are still
        // open.
        return await queryService.GetByInstanceIdAsync(processId, instanceId, cancellationToken);
    }

    /// <summary>
    /// Creates a tenant-specific lifetime scope with tenant info and NHibernate session registrations.
    /// </summary>
    private ILifetimeScope CreateTenantScope(string tenantId)
    {
        var tenantInfo = CreateTenantInfo(tenantId);
        // The cache is keyed by the parsed integer, so "42" and "42." get the same session
        // builder.
        var sessionBuilder = _sessionBuilderCache.Get(tenantInfo.Id);

        return _lifetimeScope.BeginLifetimeScope(builder =>
        {
            // Registered in the child scope so that services resolved from it get this tenant
            // rather than the claim-based ITenantInfo from Startup, which needs an HttpContext and
            // throws without one.
            builder.RegisterInstance(tenantInfo).As<ITenantInfo>();

            // Each session opens lazily on first resolve, at most once per scope, and is closed
            // when the scope is disposed.
            builder.Register(c => sessionBuilder.OpenStatelessSession())
                   .As<NHibernate.IStatelessSession>()
                   .InstancePerLifetimeScope()
                   .OnRelease(instance => instance.Close());

            builder.Register(c => sessionBuilder.OpenSession())
                   .As<NHibernate.ISession>()
                   .InstancePerLifetimeScope()
                   .OnRelease(instance => instance.Close());
        });
    }

    /// <summary>
    /// Parses a tenant handle string into an <see cref="ITenantInfo"/> instance.
    /// The tenant ID is expected to be a plain integer string.
    /// </summary>
    private static ITenantInfo CreateTenantInfo(string tenantId)
    {
        // TrimEnd strips every trailing dot, e.g. "42." and "42.." both give 42, while "4.2" still
        // fails to parse.
        var sanitized = tenantId.TrimEnd('.');
        if (!int.TryParse(sanitized, out var intTenantId))
        {
            throw new InvalidOperationException($"Invalid tenant ID format: '{tenantId}'. Expected integer.");
        }

        // Both strings are derived from the id, e.g. 42 gives "Tenant-42" and "tenant-42".
        return new TenantInfo(intTenantId, $"Tenant-{intTenantId}", $"tenant-{intTenantId}");
    }
}

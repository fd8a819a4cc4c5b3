using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.AuditLogs;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.InternalServices.AuditLog.Client;
using Pelrobex.InternalServices.AuditLog.Model;

namespace Pelrobex.IManWebUI.Blazor.Pages.Monitoring;

/// <summary>
/// Testable wrapper for AuditLogQueryPage that exposes protected virtual methods
/// as public methods for testing purposes.
/// </summary>
public class TestAuditLogQueryPage : AuditLogQueryPage
{
    /// <summary>
    /// Exposes the protected virtual StartQuery method for testing.
    /// </summary>
    public Task TestStartQueryAsync()
    {
        // Returns the page's task so a test can await the whole start sequence.
        return StartQuery();
    }

    /// <summary>
    /// Exposes the protected virtual CancelQuery method for testing.
    /// </summary>
    public Task TestCancelQueryAsync()
    {
        // Returns the page's task so a test can await cancel, including its finally block.
        return CancelQuery();
    }
}

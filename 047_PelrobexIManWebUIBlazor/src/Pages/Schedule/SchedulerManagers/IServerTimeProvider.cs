/*
 * Exposes a current time and an asynchronous initialisation step.
 */
namespace Pelrobex.IManWebUI.Blazor.Pages.Schedule.SchedulerManagers;

public interface IServerTimeProvider
{
    DateTime Now { get; }
    Task InitializeAsync();
}

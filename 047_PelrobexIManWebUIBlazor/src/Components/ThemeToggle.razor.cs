/*
 * Cycles the injected theme service's preference through light, dark and system on each click, and
 * maps the current preference to an icon class and tooltip. Any value other than Light or Dark
 * shows the auto icon and "System theme".
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.IManWebUI.Blazor.Services;
using System;
using System.Threading.Tasks;

namespace Pelrobex.IManWebUI.Blazor.Components;

public partial class ThemeToggle : ComponentBase, IDisposable
{
    [Inject]
    protected IThemeService ThemeService { get; set; } = null!;

    protected string IconClass => ThemeService.Preference switch
    {
        ThemePreference.Light => "toggle-sun",
        ThemePreference.Dark => "toggle-moon",
        _ => "toggle-auto"
    };

    protected string Tooltip => ThemeService.Preference switch
    {
        ThemePreference.Light => "Light theme",
        ThemePreference.Dark => "Dark theme",
        _ => "System theme"
    };

    protected async Task OnClickAsync()
        => await ThemeService.SetPreferenceAsync(Next(ThemeService.Preference));

    /// <summary>
    /// Light goes to Dark, Dark goes to System, and System or any other value wraps back to Light.
    /// </summary>
    private static ThemePreference Next(ThemePreference current) => current switch
    {
        ThemePreference.Light => ThemePreference.Dark,
        ThemePreference.Dark => ThemePreference.System,
        _ => ThemePreference.Light,
    };
}

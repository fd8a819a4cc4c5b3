namespace Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;

/// <summary>
/// Loads the licence details once (see LicenseInfoEffects); retry and refresh always fetch again.
/// </summary>
public record LoadLicenseInfoAction;

public record RetryLoadLicenseInfoAction;

public record RefreshLicenseInfoAction;

/// <summary>
/// Dispatched when the integration log changes, which can change the licence usage shown.
/// </summary>
public record IntegrationLogChangedAction;

using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;

/// <summary>
/// Dispatched when licence details arrive; a reducer copies its fields into LicenseInfoState.
/// </summary>
public class LoadLicenseInfoSuccessAction(LicenseInfoDto licenseInfo)
{
	public LicenseInfoDto LicenseInfo { get; } = licenseInfo;
}

/// <summary>
/// Dispatched when loading licence details fails, carrying the text to show the user.
/// </summary>
public class LoadLicenseInfoFailureAction(string errorMessage)
{
	public string ErrorMessage { get; } = errorMessage;
}

[FeatureState]
public record LicenseInfoState
{
	/// <summary>
	/// A new instance on every access, so callers never share one initial object.
	/// </summary>
	public static LicenseInfoState InitialState => new LicenseInfoState();

	public bool IsLoading { get; init; }
	/// <summary>
	/// These strings stay null until a successful load fills them.
	/// </summary>
	public string ErrorMessage { get; init; } = null!;
	public string LicenseKey { get; init; } = null!;
	public string LicenseType { get; init; } = null!;
	public string ExpiryDateText { get; init; } = null!;
	public int MaxIntegrations { get; init; }
	/// <summary>
	/// Kept with MaxIntegrations so the page can compare current use against the licence limit.
	/// </summary>
	public int CurrentIntegrations { get; init; }
	public bool IsActivated { get; init; }
}

/*
 * Fluxor feature for licence details. A load action only raises IsLoading, the success action
 * copies each DTO field into the state and clears the error, and the failure action stores its
 * message. Status is computed from those fields on every read, in a fixed order of checks, and
 * ToMessage turns the result into display text.
 */
using Fluxor;
using Pelrobex.JobDefinition.Model;

namespace Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;

public class LoadLicenseInfoSuccessAction(LicenseInfoDto licenseInfo)
{
	public LicenseInfoDto LicenseInfo { get; } = licenseInfo;
}

public class LoadLicenseInfoFailureAction(string errorMessage)
{
	public string ErrorMessage { get; } = errorMessage;
}

[FeatureState]
public record LicenseInfoState
{
	/// <summary>
	/// Returns a fresh default instance on each access; with a null error and a null type, its
	/// Status is NotLoaded.
	/// </summary>
	public static LicenseInfoState InitialState => new LicenseInfoState();

	public bool IsLoading { get; init; }
	public string ErrorMessage { get; init; } = null!;
	public string LicenseKey { get; init; } = null!;
	public string LicenseType { get; init; } = null!;
	public string ExpiryDateText { get; init; } = null!;
	public int MaxIntegrations { get; init; }
	public int CurrentIntegrations { get; init; }
	/// <summary>
	/// Checked before the expiry text, so an activated licence reads Valid whatever its expiry text
	/// says.
	/// </summary>
	public bool IsActivated { get; init; }

	/// <summary>
	/// Read from the server's answer: activated is valid; an unactivated licence is a trial until
	/// the server reports it expired (its expiry text for no valid licence).
	/// </summary>
	public LicenceInfoStatus Status =>
		!string.IsNullOrEmpty(ErrorMessage) ? LicenceInfoStatus.Failed
		: string.IsNullOrEmpty(LicenseType) ? LicenceInfoStatus.NotLoaded
		: IsActivated ? LicenceInfoStatus.Valid
		: ExpiryDateText == EXPIRED_TEXT ? LicenceInfoStatus.Expired
		: LicenceInfoStatus.Trial;

	/// <summary>The expiry text the integration service sends when no valid licence is loaded.</summary>
	private const string EXPIRED_TEXT = "License Expired";
}

public enum LicenceInfoStatus
{
	NotLoaded,
	Valid,
	Trial,
	Expired,
	Failed
}

public static class LicenceInfoStatusExtensions
{
	/// <summary>
	/// The discard arm covers NotLoaded and any value outside the named members.
	/// </summary>
	public static string ToMessage(this LicenceInfoStatus status) => status switch
	{
		LicenceInfoStatus.Valid => "Licence activated.",
		LicenceInfoStatus.Trial => "Trial licence: activate it to keep using the product.",
		LicenceInfoStatus.Expired => "The licence has expired: no integrations can be added.",
		LicenceInfoStatus.Failed => "The licence details could not be loaded.",
		_ => "Loading licence details..."
	};
}

public static class LicenseInfoReducers
{
	/// <summary>
	/// Only IsLoading changes, so earlier licence fields and any old error remain; a state that was
	/// Failed still reads Failed while reloading.
	/// </summary>
	[ReducerMethod(typeof(LoadLicenseInfoAction))]
	public static LicenseInfoState ReduceLoad(LicenseInfoState state) => state with { IsLoading = true };

	/// <summary>
	/// A null DTO yields null strings, zero counts and false, which Status reads as NotLoaded. For
	/// example, IsActivated false with the expired text gives Expired, and any other expiry text
	/// gives Trial.
	/// </summary>
	[ReducerMethod]
	public static LicenseInfoState ReduceSuccess(LicenseInfoState state, LoadLicenseInfoSuccessAction action) => state with
	{
		IsLoading = false,
		ErrorMessage = null!,
		LicenseKey = action.LicenseInfo?.LicenseKey!,
		LicenseType = action.LicenseInfo?.LicenseType!,
		ExpiryDateText = action.LicenseInfo?.ExpiryDateText!,
		MaxIntegrations = action.LicenseInfo?.MaxIntegrations ?? 0,
		CurrentIntegrations = action.LicenseInfo?.CurrentIntegrations ?? 0,
		IsActivated = action.LicenseInfo?.IsActivated ?? false
	};

	/// <summary>
	/// Licence fields from an earlier success are kept; Status turns Failed only when the message
	/// is non-empty, otherwise it falls through to the later checks.
	/// </summary>
	[ReducerMethod]
	public static LicenseInfoState ReduceFailure(LicenseInfoState state, LoadLicenseInfoFailureAction action) =>
		state with { IsLoading = false, ErrorMessage = action.ErrorMessage };
}

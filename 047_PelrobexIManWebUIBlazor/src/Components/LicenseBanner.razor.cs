/*
 * Works out a license banner's visibility, colour and text from the Fluxor license-info state.
 * Each property reads the current state value every time it is accessed, so the banner follows the
 * state whenever the Fluxor component base re-renders.
 */
using System;
using Fluxor;
using Fluxor.Blazor.Web.Components;
using Microsoft.AspNetCore.Components;

using Pelrobex.IManWebUI.Blazor.Store.LicenseInfoUseCase;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class LicenseBanner : FluxorComponent
{
    // Color constants
    private const string GREEN_COLOR = "#28a745";
    private const string ORANGE_COLOR = "#fd7e14";
    private const string RED_COLOR = "#dc3545";
    private const string GREY_COLOR = "#6c757d";

    // Day thresholds
    private const int MAX_DAYS = 45;
    private const int MID_DAYS = 15;

    [Inject] public IState<LicenseInfoState> LicenseInfoState { get; set; } = null!;
    [Inject] public IDispatcher Dispatcher { get; set; } = null!;

    /// <summary>
    /// The banner shows only for the Graced, Loaded and Expired statuses; any other status hides
    /// it.
    /// </summary>
    protected bool ShouldShowBanner =>
        LicenseInfoState.Value.Status == LicenseStatus.Graced ||
        LicenseInfoState.Value.Status == LicenseStatus.Loaded ||
        LicenseInfoState.Value.Status == LicenseStatus.Expired;

    protected string BannerStyle
    {
        get
        {
            var status = LicenseInfoState.Value.Status;
            var remainingDays = LicenseInfoState.Value.RemainingValidityDays;

            // Graced and Expired are red whatever the remaining day count is.
            if (status == LicenseStatus.Graced || status == LicenseStatus.Expired)
                return RED_COLOR;

            if (remainingDays > MAX_DAYS)
                return GREEN_COLOR;
            if (remainingDays >= MID_DAYS)
                return ORANGE_COLOR;
            return RED_COLOR;
        }
    }

    protected string BannerMessage
    {
        get
        {
            // Math.Abs prints the remaining validity days as a positive count, so -3 appears as 3
            // day(s).
            if (LicenseInfoState.Value.Status == LicenseStatus.Graced)
                return $"License expired in {Math.Abs(LicenseInfoState.Value.RemainingValidityDays)} day(s). You are in grace mode. In {LicenseInfoState.Value.RemainingGraceDays} day(s) you will lose access.";

            if (LicenseInfoState.Value.Status == LicenseStatus.Expired)
                return $"License expired in {Math.Abs(LicenseInfoState.Value.RemainingValidityDays)} day(s). Your grace period of {LicenseInfoState.Value.LicenseInfo!.GracePeriodDays} day(s) has also expired.";

            // Each edition flag adds its own suffix, so a satellite plus edition licence reads
            // "Licensee, SAT, PLUS".
            var satCust = LicenseInfoState.Value.IsSatelliteCustomer ? ", SAT" : "";
            var prademCust = LicenseInfoState.Value.IsPrademCustomer ? ", PRADEM" : "";
            var plusEdition = LicenseInfoState.Value.IsPlusEdition ? ", PLUS" : "";
            // The version note is added only when IsThisANewerVersion returns true for the running
            // app version against the license's locked version.
            var version = Pelrobex.Utils.NewVersionTestUtils.IsThisANewerVersion(LicenseInfoState.Value.AppVersion, LicenseInfoState.Value.LicenseInfo!.ValidityLockedInAppVersion)
                ? $" This license is only valid for versions: {LicenseInfoState.Value.LicenseInfo!.ValidityLockedInAppVersion}"
                : "";
            return $"License valid for {LicenseInfoState.Value.LicenseInfo.Licensee}{satCust}{prademCust}{plusEdition}.{version} Expires in {Math.Abs(LicenseInfoState.Value.RemainingValidityDays)} day(s).";
        }
    }
}

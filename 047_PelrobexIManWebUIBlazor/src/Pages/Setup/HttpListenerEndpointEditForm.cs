using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.CustomPropertySets;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.IManWebUI.Blazor.Data;
using Pelrobex.IManWebUI.Blazor.Model;
using Pelrobex.Resources;
using Syncfusion.Blazor.DropDowns;
using Syncfusion.Blazor.Inputs;
using HttpMethod = Pelrobex.Resources.HttpMethod;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

public partial class HttpListenerEndpointEditForm : ComponentBase
{
    /// <summary>
    /// One validator instance is shared by every form, because it holds no per-endpoint state and
    /// validates whatever DTO is passed in.
    /// </summary>
    private static readonly HttpListenerEndpointValidator _validator = new();

    private const int DefaultTimeout = 20;
    private const int DefaultSuccessStatus = 200;
    private const string DefaultErrorPath = "/errors";
    private const HttpMethod DefaultHttpMethod = HttpMethod.Get;
    private const HttpThrottle DefaultHttpThrottle = HttpThrottle.eNone;
    /// <summary>
    /// This is applied both on load and on save, so a blank second route never reaches validation
    /// or OnSave.
    /// </summary>
    private const string DefaultSecondRoute = "/{uniquifier}";

    #region Dependency Injection

    [Inject]
    private HttpListenerEndpointDataManager DataManager { get; set; } = default!;

    #endregion

    #region Parameters

    [Parameter]
    public HttpListenerEndpointDto Endpoint { get; set; } = default!;

    [Parameter]
    public bool IsNew { get; set; }

    [Parameter]
    public EventCallback<HttpListenerEndpointDto> OnSave { get; set; }

    #endregion

    #region Private Fields

    private int SelectedCustomPropertySetId { get; set; }

    // DataManager-driven lookup data
    private List<CustomPropertySetDto> CustomPropertySets { get; set; } = [];

    // Enum-driven dropdown data
    private List<EnumOption<HttpMethod>> HttpMethods { get; set; } = [];
    private List<EnumOption<HttpThrottle>> ThrottleTypes { get; set; } = [];

    /// <summary>
    /// The second route can be entered only while creating an endpoint; existing endpoints keep
    /// their stored value.
    /// </summary>
    private bool ShowSecondRoute => IsNew;

    /// <summary>
    /// The requests-per-second field matters only for the leaky-bucket throttle, the one mode that rate-limits;
    /// no throttle hides it.
    /// </summary>
    private bool ShowRequestPerSecond =>
        Endpoint.HttpThrottleType == HttpThrottle.eLeakyBucket;

    private bool HasValidationErrors { get; set; }

    private Dictionary<string, List<string>> ValidationErrors { get; set; } = [];

    #endregion

    #region Lifecycle Methods

    /// <summary>
    /// This runs on every parameter change, not just the first render, so the defaults and lookups
    /// are reapplied whenever the parent passes a new Endpoint.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        if (string.IsNullOrEmpty(Endpoint.SecondRoute))
        {
            Endpoint.SecondRoute = DefaultSecondRoute;
        }

        // Defaults are applied only to new endpoints, so existing rows keep their nulls until the
        // user edits them.
        if (IsNew)
        {
            ApplyDefaultValues();
        }

        await LoadCustomPropertySets();
        await LoadEnumData();
    }

    #endregion

    #region Data Loading Methods

    private async Task LoadCustomPropertySets()
    {
        CustomPropertySets = await DataManager.GetCustomPropertySets(Endpoint.HttpListenerEndpointId);

        if (CustomPropertySets.Any())
        {
            // Both null and 0 count as "no set chosen", and either is replaced by the first
            // available set. If the list is empty, the value is left as it is.
            if (Endpoint.CustomPropertySetId is null || Endpoint.CustomPropertySetId == 0)
            {
                Endpoint.CustomPropertySetId = CustomPropertySets.First().CustomPropertySetId;
            }
        }
    }

    private Task LoadEnumData()
    {
        HttpMethods = EnumFormatHelper.GetEnumOptions<HttpMethod>();
        ThrottleTypes = EnumFormatHelper.GetEnumOptions<HttpThrottle>();
        return Task.CompletedTask;
    }

    #endregion

    #region Default Value Methods

    /// <summary>
    /// Only unset values (null, or 0 for the enums and the timeout) are filled, so values the caller already supplied win. The error path
    /// treats an empty string the same as null.
    /// </summary>
    private void ApplyDefaultValues()
    {
        if (Endpoint.RequestTimeout == 0) Endpoint.RequestTimeout = DefaultTimeout;
        if (Endpoint.HttpThrottleType == 0) Endpoint.HttpThrottleType = DefaultHttpThrottle;
        if (Endpoint.HttpMethod == 0) Endpoint.HttpMethod = DefaultHttpMethod;
        Endpoint.ResultHttpStatusCode ??= DefaultSuccessStatus;
        Endpoint.ErrorMessagePath = string.IsNullOrEmpty(Endpoint.ErrorMessagePath)
            ? DefaultErrorPath
            : Endpoint.ErrorMessagePath;
    }

    #endregion

    #region Validation Methods

    /// <summary>
    /// An empty route, or a method that is none of the enum's values, skips the server call because there is no route
    /// and method pair to compare yet.
    /// </summary>
    private async Task<bool> IsRouteUnique(string route)
    {
        if (string.IsNullOrEmpty(route) || !Enum.IsDefined(Endpoint.HttpMethod))
        {
            return true;
        }

        // The endpoint's own ID is sent so the server can exclude the row being edited from the
        // duplicate check.
        var request = new IsUniqueRouteDto
        {
            Route = route,
            HttpMethod = Endpoint.HttpMethod,
            HttpListenerEndpointId = Endpoint.HttpListenerEndpointId
        };

        try
        {
            return await DataManager.IsUniqueRoute(request);
        }
        catch
        {
            return true;
        }
    }

    #endregion

    #region Save Methods

    /// <summary>
    /// Saves the endpoint.
    /// </summary>
    /// <param name="skipRouteUniqueness">Skip the server-side route/method uniqueness check.</param>
    public async Task<bool> Save(bool skipRouteUniqueness = false)
    {
        // Errors from the previous attempt are cleared so that fixed fields stop showing messages.
        ValidationErrors = [];

        if (string.IsNullOrEmpty(Endpoint.SecondRoute))
        {
            Endpoint.SecondRoute = DefaultSecondRoute;
        }

        // All field-level rules (required, max-length, length bounds, conditional required) live in
        // HttpListenerEndpointValidator.
        var validationResult = _validator.Validate(Endpoint);
        // Errors are grouped by property name, for example two Route messages become one "Route"
        // key with a list of two.
        if (!validationResult.IsValid)
        {
            ValidationErrors = validationResult.Errors
                .GroupBy(e => e.PropertyName)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(e => e.ErrorMessage).ToList());
        }

        // Per-route uniqueness needs a server round trip that the synchronous validator cannot make.
        if (!string.IsNullOrEmpty(Endpoint.Route))
        {
            // Over-long routes are rejected here without asking the server. In that case the
            // uniqueness check is skipped, so only the length error shows.
            if (Endpoint.Route.Length > 300)
            {
                AddValidationError("Route", "Route must be 300 characters or less");
            }
            else if (!skipRouteUniqueness)
            {
                var isUnique = await IsRouteUnique(Endpoint.Route);
                if (!isUnique)
                {
                    AddValidationError("Route", "Route with this HTTP Method already exists");
                }
            }
        }

        // Validator errors and route errors are combined, and either kind blocks the save.
        HasValidationErrors = ValidationErrors.Any();

        if (!HasValidationErrors)
        {
            await OnSave.InvokeAsync(Endpoint);
            return true;
        }
        else
        {
            // The form is re-rendered so the new error messages appear. On success the parent
            // handles what happens next through OnSave.
            StateHasChanged();
            return false;
        }
    }

    #endregion
}

/*
 * ThrottleLeakyBucketSettings holds leaky-bucket throttling values, defaulting to HTTP 429 and one
 * request per second. HttpThrottling takes a WebBehaviourDto and has matching properties without
 * defaults, so they start at 0.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.IManWebUI.Blazor.Components;
public record ThrottleLeakyBucketSettings
{
    /// <summary>
    /// 429 is the standard HTTP status code for Too Many Requests.
    /// </summary>
    public const int DEFAULT_HTTP_CODE = 429;
    public const int DEFAULT_REQUESTS_SEC = 1;
    public int HttpCode { get; set; } = DEFAULT_HTTP_CODE;

    public int RequestsPerSecond { get; set; } = DEFAULT_REQUESTS_SEC;
}

public partial class HttpThrottling : ComponentBase
{
    [Parameter]
    public WebBehaviourDto WebBehaviour { get; set; }
   
    public int RequestsPerSecond { get; set; }
   
    public int HttpCode { get; set; }
}

/*
 * PagingSettings holds paging values, and its page start and page increment both default to 1.
 * HttpPaging takes a WebBehaviourDto and exposes matching properties with no defaults. Its
 * EndOfRequestStatusCode is a string, whereas the settings class holds it as an int.
 */
using Microsoft.AspNetCore.Components;
using Pelrobex.Data.Model.WebBehaviours;

namespace Pelrobex.IManWebUI.Blazor.Components;

public class PagingSettings
{
    /// <summary>
    /// These defaults apply to any PagingSettings created without explicit values.
    /// </summary>
    private const int PAGE_START_DEFAULT = 1;
    private const int PAGE_INCREMENT_DEFAULT = 1;

    public int PageStart { get; set; } = PAGE_START_DEFAULT;

    public int PageIncrement { get; set; } = PAGE_INCREMENT_DEFAULT;

    public string PagePath { get; set; }

    public string PageIncrementPath { get; set; }

    public int EndOfRequestStatusCode { get; set; }
}

public partial class HttpPaging : ComponentBase
{
    [Parameter]
    public WebBehaviourDto WebBehaviour { get; set; }


    public int PageStart { get; set; }

    public int PageIncrement { get; set; }

    public string PagePath { get; set; }

    public string PageIncrementPath { get; set; }

    public string EndOfRequestStatusCode { get; set; }
}

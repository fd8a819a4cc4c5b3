/*
 * Page at /Setup/TestPage that holds an HTTP header list; SubmitTest only waits five seconds.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System.ComponentModel.DataAnnotations;
using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

[Route("/Setup/TestPage")]
public partial class TestPage : ComponentBase
{
    protected HttpHeaderList Headers { get; } = new();
    private async Task SubmitTest()
    {
        await Task.Delay(5000);
    }
}

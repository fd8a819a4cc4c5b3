/*
 * Routed page with a Syncfusion diagram and its node and connector collections, plus an enum
 * separating request and response messages.
 */
using Microsoft.AspNetCore.Components;
using Syncfusion.Blazor.Diagram;

namespace Pelrobex.IManWebUI.Blazor.Pages.Setup;

[Route("/Setup/OAuthMockDiagram")]
public partial class OAuthMockDiagram : ComponentBase
{
    private SfDiagramComponent? diagram;
    private DiagramObjectCollection<Node>? nodes;
    private DiagramObjectCollection<Connector>? connectors;

    private enum MessageType
    {
        Request,
        Response
    }
}

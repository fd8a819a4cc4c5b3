/*
 * Answers GET orchestrator-api/Versions with a fixed service name and the running assembly's
 * version, falling back to "unknown" when the assembly carries no version.
 */
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.ChatOrchestrator;

namespace Pelrobex.InternalServices.ChatOrchestrator.Controllers;

public class ChatOrchestratorVersion
{
    public string Service { get; set; } = string.Empty;
    public string Version { get; set; } = string.Empty;
}

[Route("orchestrator-api/[controller]")]
[ApiController]
public class VersionsController : ControllerBase
{
    [HttpGet]
    public ChatOrchestratorVersion Get()
    {
        return new ChatOrchestratorVersion
        {
            Service = "Pelrobex.InternalServices.ChatOrchestrator",
            Version = typeof(VersionsController).Assembly.GetName().Version?.ToString() ?? "unknown"
        };
    }
}

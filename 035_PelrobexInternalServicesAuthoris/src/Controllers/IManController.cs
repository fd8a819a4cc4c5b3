/*
 * Renders the Index view and passes the optional message value to it through ViewBag.Message.
 */
using Pelrobex.Authorization.DatabaseManagement.Data;
using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

public class IManController : Controller
{
    private readonly IMansDbContext _context;

    public IManController(IMansDbContext context)
    {
        _context = context;
    }

    public IActionResult Index(string message)
    {
        // The message is null when none is supplied, and the view receives it unchanged.
        ViewBag.Message = message;
        return View();
    }
}

/*
 * Returns the Index view with no model or data.
 */
using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

public class HomeController : Controller
{
    public IActionResult Index()
    {
        return View();
    }
}

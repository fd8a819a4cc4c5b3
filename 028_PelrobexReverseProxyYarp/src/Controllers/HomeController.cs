using Microsoft.AspNetCore.Mvc;

namespace Pelrobex.ReverseProxy.Yarp.Controllers;

[Route( "/Home" )]
public class HomeController : Controller
{

    /// <summary>
    /// Returns the home page
    /// </summary>
    /// <returns>home page</returns>
    public IActionResult Index()
    {
       // Empty 200 with no view; a placeholder home page.
       return Ok();
    }

}

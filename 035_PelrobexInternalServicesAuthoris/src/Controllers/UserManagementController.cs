/*
 * Lets a signed-in user read and edit their own profile and change their password, and lets anyone
 * request a password-reset email. The three authenticated actions look the user up by
 * User.Identity.Name, not by a value in the request, and they delegate the work to
 * UserManagementService. Every action turns a false result or any exception into a 500 with a
 * message object, and for exceptions the exception's message text is placed in Details.
 */
using System.Text.Encodings.Web;
using Pelrobex.Authorization.Data.Models.Responses;
using Pelrobex.Authorization.Data.Models.ViewModels;
using Pelrobex.InternalServices.Authorisation.CustomAuthServices;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.RateLimiting;

namespace Pelrobex.InternalServices.Authorisation.Controllers;

[Route("api/[controller]")]
[ApiController]
public class UserManagementController : Controller
{
    private readonly UserManagementService _userManagementService;
    private readonly IEmailSender _emailSender;
    /// <summary>
    /// A marker placed in the generated reset URL as the code value and then replaced by {0}, so
    /// the service can format the real token into that position.
    /// </summary>
    string placeHolderCode = "placeholdercode";

    public UserManagementController(UserManagementService userManagementRoleService, IEmailSender emailSender)
    {
        _userManagementService = userManagementRoleService;
        _emailSender = emailSender;
    }

    [Authorize]
    [HttpGet]
    public async Task<ActionResult<UserDetails>> Get()
    {
        // Checked again inside an [Authorize] action; an unauthenticated principal gets 401 before
        // any lookup is made.
        if (!User.Identity.IsAuthenticated)
        {
            return Unauthorized();
        }

        try
        {
            var result = await _userManagementService.GetUserByNameAsync(User.Identity.Name);
            if (result is null)
            {
                return NotFound("User not found");
            }

            // Only the email, phone number, user name and MustChangePassword flag are returned.
            return Ok(new UserDetails(result.Email, result.PhoneNumber, result.UserName,
                result.MustChangePassword));
        }
        catch (Exception e)
        {
            return StatusCode(StatusCodes.Status500InternalServerError,
                new { Message = "An error occurred while processing your request.", Details = e.Message });
        }
    }

    [Authorize]
    [HttpPost]
    public async Task<IActionResult> EditUserAsync(UserDetails userDetails)
    {
        if (!ModelState.IsValid)
            return BadRequest(new BadRequestResponse());

        if (!User.Identity.IsAuthenticated)
        {
            return Unauthorized();
        }

        string userName = User.Identity.Name;
        try
        {
            // A false return becomes a 500 with a fixed detail text, not a 400.
            var result = await _userManagementService.UpdateUserAsync(userName, userDetails);
            if (result is false)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    new { Message = "An error occurred while processing your request.", Details = "user details has not updated" });
            }
            return Ok();
        }
        catch (Exception e)
        {
            return StatusCode(StatusCodes.Status500InternalServerError,
                new { Message = "An error occurred while processing your request.", Details = e.Message });
        }
    }

    [Authorize]
    [HttpPost("ChangePasswordAsync")]
    public async Task<IActionResult> ChangePasswordAsync([FromBody] ChangePasswordRequest changePasswordRequest)
    {
        if (!ModelState.IsValid)
            return BadRequest(new BadRequestResponse());

        if (!User.Identity.IsAuthenticated)
        {
            return Unauthorized();
        }

        string userName = User.Identity.Name;
        try
        {
            // Any false return from ChangePassword, whatever its cause, produces the same 500
            // response.
            var result = await _userManagementService.ChangePassword(userName, changePasswordRequest);
            if (result is false)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    new { Message = "An error occurred while processing your request.", Details = "The password has not updated" });
            }
            return Ok();
        }
        catch (Exception e)
        {
            return StatusCode(StatusCodes.Status500InternalServerError,
                new { Message = "An error occurred while processing your request.", Details = e.Message });
        }
    }

    /// <summary>
    /// Open to anonymous callers and limited by the iman-forgot-password rate-limiting policy; the
    /// email is bound from the query string.
    /// </summary>
    [HttpGet("ForgotPassword")]
    [EnableRateLimiting("iman-forgot-password")]
    public async Task<IActionResult> ForgotPassword(string email)
    {
        // An empty or whitespace email is refused with 400 before any URL is built or any email is
        // sent.
        if (string.IsNullOrWhiteSpace(email))
        {
            return BadRequest(new BadRequestResponse(new List<string> { "Email is required." }));
        }

        try
        {
            // Builds an absolute link to the ResetPassword page in the Identity area, using the
            // request's scheme and the placeholder as the code. For example, a query of
            // code=placeholdercode&email=... becomes code={0}&email=... after the replace below.
            var url = Url.Page(
                "/Account/ResetPassword",
                pageHandler: null,
                values: new {area = "Identity", code = placeHolderCode, email = email },
                protocol: Request.Scheme);
            // Replace changes every occurrence of the marker. A null result from Url.Page throws
            // here, inside the try, and ends as a 500.
            url = url.Replace(placeHolderCode, "{0}");

           var result = await _userManagementService.ManageForgotPassword(email,url);
            if (result is false)
            {
                return StatusCode(StatusCodes.Status500InternalServerError,
                    new { Message = "An error occurred while processing your request.", Details = "An error occured while sending email." });
            }
            // The same success text is returned whether or not the address belongs to an account,
            // as long as the service returns true.
            return Ok(new {Message = "Password reset link has been sent to your email if it exists in our system."});
        }
        catch (Exception e)
        {
            return StatusCode(StatusCodes.Status500InternalServerError,
                new { Message = "An error occurred while processing your request.", Details = e.Message });
        }
    }
}

using FluentValidation;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Pelrobex.InternalServices.ServiceDefaults;

/// <summary>
/// Translates a thrown FluentValidation failure into a 400 validation problem
/// response rather than a 500. It is registered on MVC by
/// AddValidationProblemDetails.
/// </summary>
public sealed class ValidationExceptionFilter : IExceptionFilter
{
	public void OnException(ExceptionContext context)
	{
		// Any other exception is left unhandled, so it goes on to the normal error handling.
		if (context.Exception is not ValidationException validation)
		{
			return;
		}

		var errors = validation.Errors
			.GroupBy(error => error.PropertyName ?? string.Empty)
			.ToDictionary(group => group.Key, group => group.Select(error => error.ErrorMessage).ToArray());

		context.Result = new BadRequestObjectResult(new ValidationProblemDetails(errors)
		{
			Title = "Validation failed",
			Status = StatusCodes.Status400BadRequest,
			Detail = "One or more validation errors occurred."
		});
		// Marking it handled stops the exception from also reaching the error handler as a 500.
		context.ExceptionHandled = true;
	}
}

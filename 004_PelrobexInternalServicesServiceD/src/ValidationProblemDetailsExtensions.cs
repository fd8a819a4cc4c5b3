/*
 * Registers ValidationExceptionFilter as a global MVC filter, so a thrown FluentValidation failure
 * becomes a 400 validation problem response.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;

namespace Pelrobex.InternalServices.ServiceDefaults;

public static class ValidationProblemDetailsExtensions
{
	public static IServiceCollection AddValidationProblemDetails(this IServiceCollection services)
	{
		services.Configure<MvcOptions>(options => options.Filters.Add<ValidationExceptionFilter>());

		// Returns the same collection so calls can be chained.
		return services;
	}
}

/*
 * MediatR pipeline step that runs every registered FluentValidation validator for a request before
 * the rest of the pipeline. With no validators it passes straight through. Otherwise all
 * validators run together over one shared context, and any failure stops the request with an
 * exception, so next() is never reached.
 */
using FluentValidation;
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace Pelrobex.Data.Repository
{
    public sealed class ValidationBehavior<TRequest, TResponse>
                      : IPipelineBehavior<TRequest, TResponse>
                      where TRequest : IValidatorRequest
    {
        private readonly IEnumerable<IValidator<TRequest>> _validators;

        public ValidationBehavior(IEnumerable<IValidator<TRequest>> validators)
        {
            _validators = validators;
        }

        public async Task<TResponse> Handle(TRequest request, CancellationToken cancellationToken, RequestHandlerDelegate<TResponse> next)
        {
            if (!_validators.Any()) 
                return await next();

            var context = new ValidationContext<TRequest>(request);

            // Task.WhenAll waits for every validator, and SelectMany merges their errors into one
            // list. For example, two validators that each report one failure give an exception
            // carrying both errors.
            var errorsDictionary = (await Task.WhenAll(_validators
                .Select(x => x.ValidateAsync(context))))
                .SelectMany(x => x.Errors)
                .ToList();

            if (errorsDictionary.Any())
                throw new ValidationException(errorsDictionary);

            return await next();
        }
    }
}

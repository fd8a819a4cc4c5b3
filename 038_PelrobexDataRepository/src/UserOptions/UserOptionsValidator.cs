/*
 * Checks a user options string and reports each problem as a FluentValidation ValidationException
 * holding one failure on the Options property.
 */
using System.Collections.Generic;
using System.Text.Json;
using FluentValidation;
using FluentValidation.Results;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.UserOptions
{
    public static class UserOptionsValidator
    {
        public const int MAX_OPTIONS_LENGTH = 65536;
        private const string OPTIONS_PROPERTY = "Options";

        public static void ValidateOptions(string? options)
        {
            if (options == null)
            {
                throw Failure(RepositoryRsrc.USEROPTIONS_OPTIONS_REQUIRED);
            }

            // Length counts UTF-16 chars, so exactly 65536 chars pass and 65537 fail.
            if (options.Length > MAX_OPTIONS_LENGTH)
            {
                throw Failure(RepositoryRsrc.USEROPTIONS_OPTIONS_TOO_LARGE);
            }

            // Reject anything that isn't well-formed JSON (opaque stored object).
            try
            {
                // The parsed document is disposed at once, because the only thing that matters is
                // whether parsing succeeds.
                using var _ = JsonDocument.Parse(options);
            }
            catch (JsonException)
            {
                throw Failure(RepositoryRsrc.USEROPTIONS_OPTIONS_NOT_JSON);
            }
        }

        /// <summary>
        /// All three checks go through this helper, so callers always get a ValidationException
        /// naming the Options property.
        /// </summary>
        private static ValidationException Failure(string message) =>
            new ValidationException(new List<ValidationFailure> { new ValidationFailure(OPTIONS_PROPERTY, message) });
    }
}

/*
 * FluentValidation validator for custom property value DTOs, with a shorthand constant for the
 * max-length constraint kind.
 */
using FluentValidation;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.Data.Model.CustomProperties;
using Pelrobex.Resources;

namespace Pelrobex.IManWebUI.Blazor.Model;

public class CustomPropertyValueValidator : AbstractValidator<CustomPropertyValueDto>
{
    private const CustomPropertyConstraintType MaxLengthConstraint = CustomPropertyConstraintType.MaxLength;
}

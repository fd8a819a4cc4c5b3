/*
 * FluentValidation validator for lookup entries paired with their edit depth, holding the injected
 * Fluxor edit state so validation can read its current value.
 */
using FluentValidation;
using Fluxor;
using Microsoft.AspNetCore.Components.Forms;
using Pelrobex.IManWebUI.Blazor.Pages.Setup;
using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

namespace Pelrobex.IManWebUI.Blazor.Model;

public class LookupValueValidator :  AbstractValidator<LookupWithEditDepth>
{
    private readonly IState<EditState> _editState;

    public LookupValueValidator(IState<EditState> editState)
    {
        _editState = editState;
    }
}

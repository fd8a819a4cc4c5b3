/*
 * Creates validators by type: GetValidator<T> returns a new instance of one of three known
 * validator types and throws NotImplementedException for any other type.
 */
namespace Pelrobex.IManWebUI.Blazor.Model
{
    using FluentValidation;
    using Fluxor;
    using Pelrobex.IManWebUI.Blazor.Components.FormValue;
    using Pelrobex.IManWebUI.Blazor.Components.HttpHeader;
    using Pelrobex.IManWebUI.Blazor.Store.EditUseCase;
    using System;

    public class ValidatorFactory
    {
        public IState<EditState> EditState { get; set; }
        public IValidator GetValidator<T>() where T : IValidator
        {
            // The lookup-value validator gets whatever EditState holds at the time of the call, so
            // EditState must be set first.
            if (typeof(T) == typeof(LookupValueValidator))
                return new LookupValueValidator(EditState);
            if (typeof(T) == typeof(HttpHeaderItemValidator))
                return new HttpHeaderItemValidator();
            if (typeof(T) == typeof(FormValueItemValidator))
                return new FormValueItemValidator();
            throw new NotImplementedException();
        }
    }
}

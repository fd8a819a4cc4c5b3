namespace Pelrobex.Data.Repository
{
    /// <summary>
    /// Marks a request that the registered FluentValidation validators check before its handler runs
    /// (ValidationBehavior).
    /// </summary>
    public interface IValidatorRequest
    {
    }
}

/*
 * Lists the syntaxes a path can be validated against, including None.
 */
namespace Pelrobex.JobDefinition.Model.PathValidator
{
    public enum PathValidationSyntax
    {
        JSON,
        Xml,
        None
    }
}

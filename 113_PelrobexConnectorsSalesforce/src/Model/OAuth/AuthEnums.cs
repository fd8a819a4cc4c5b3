/*
 * Enumerations for OAuth page display style, response type and the error kinds the connector can
 * distinguish.
 */
namespace Pelrobex.Connectors.Salesforce.Model.OAuth
{
    public enum DisplayTypes
    {
        Page, Popup, Touch, Mobile
    }

    public enum ResponseTypes
    {
        Code, Token
    }

    /// <summary>
    /// Unknown is the first member, so it is also this enum's default value.
    /// </summary>
    public enum Error
    {
        Unknown,
        InvalidClient,
        UnsupportedGrantType,
        InvalidGrant,
        AuthenticationFailure,
        InvalidPassword,
        ClientIdentifierInvalid,
        NotFound,
        MalFormedQuery,
        FieldCustomValidationException,
        InvalidFieldForInsertUpdate,
        InvalidClientId,
        InvalidField,
        RequiredFieldMissing,
        StringTooLong,
        EntityIsDeleted,
        MalFormedId,
        InvalidQueryFilterOperator
    }
}

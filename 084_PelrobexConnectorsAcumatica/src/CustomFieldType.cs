namespace Pelrobex.Connectors.Acumatica
{
    /// <summary>
    /// Enum for possible custom field values - either standard "Custom" or "Custom.UserDefined".
    /// </summary>
    public enum CustomFieldType
    {
        /// <value>Equivalent to "Custom".</value>
        Custom = 1,
        /// <value>Equivalent to "Custom.UserDefined".</value>
        UserDefined = 2
    }
}

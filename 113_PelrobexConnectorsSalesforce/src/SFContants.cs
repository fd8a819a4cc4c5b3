namespace Pelrobex.Connectors.Salesforce
{
    /// <summary>
    /// Static Constants 
    /// </summary>
    public static class SFContants
    {
        /// <summary>
        /// The WHERE reader option
        /// </summary>
        public static string READER_OPTION_WHERE = "WHERE";
    }
}

/*
 * Carries a lookup id and typed confirmation text, plus the constant "DELETE" to compare against.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class TieredLookupDeleteRequest
    {
        public const string DELETE_CONFIRMATION_TEXT = "DELETE";
        public string LookupId { get; set; }
        public string DeleteConfirmationText { get; set; }
    }
}

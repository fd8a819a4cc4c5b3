/*
 * Carries a lookup's id and name and whether, and under which key name, its first level is tiered.
 */
namespace Pelrobex.Data.Model.Lookups
{
    public class CreateUpdateTieredLookupRequest
    {
        public int Id { get; set; }
        public string LookupId { get; set; }
        public string LookupName { get; set; }
        public bool FirstLevelIsTiered { get; set; }
        public string FirstLevelTieredKeyName { get; set; }
    }
}

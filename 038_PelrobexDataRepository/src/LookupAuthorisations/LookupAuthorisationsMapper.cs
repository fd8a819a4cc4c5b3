/*
 * Converts lookup authorisations between entity and dto in both directions. Only Id and JobId are
 * copied, and a null JobId becomes an empty string. The LookUpTable reference is not carried in
 * either direction.
 */
namespace Pelrobex.Data.Repository.LookupAuthorisations
{
    public static class LookupAuthorisationsMapper
    {
        public static Model.LookupAuthorisations.LookupAuthorisationsDto Build(LookupAuthorisation lookupAuthorisation)
        {
            return new Model.LookupAuthorisations.LookupAuthorisationsDto
            {
                Id = lookupAuthorisation.Id,
                JobId = lookupAuthorisation.JobId ?? string.Empty
            };
        }

        public static LookupAuthorisation Build(Model.LookupAuthorisations.LookupAuthorisationsDto lookupAuthorisation)
        {
            return new LookupAuthorisation
            {
                Id = lookupAuthorisation.Id,
                JobId = lookupAuthorisation.JobId ?? string.Empty
            };
        }
    }
}

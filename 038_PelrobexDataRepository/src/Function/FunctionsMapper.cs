/*
 * Converts between function entities and DTOs, turning a null Name or Body into an empty string.
 * One overload copies a DTO onto an existing entity and returns that same instance.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Function
{
    public static class FunctionsMapper
    {
        public static Model.Function.FunctionsDto Build(Functions functions)
        {
            return new Model.Function.FunctionsDto()
            {
                Id = functions.Id,
                Name = functions.Name ?? string.Empty,
               Body = functions.Body ?? string.Empty
            };
        }

        public static Functions Build(Model.Function.FunctionsDto functions)
        {
            return new Functions() { 
             Id = functions.Id,
             Name = functions.Name ?? string.Empty,
             Body = functions.Body ?? string.Empty
            };
        }

        public static Functions Build(Model.Function.FunctionsDto functions, Functions functionsDb)
        {
            // Id is also copied from the DTO. In the update path the two are equal, because the
            // entity was retrieved with that Id.
            functionsDb.Id = functions.Id;
            functionsDb.Name = functions.Name ?? string.Empty;
            functionsDb.Body = functions.Body ?? string.Empty;
            return functionsDb;
        }
    }
}

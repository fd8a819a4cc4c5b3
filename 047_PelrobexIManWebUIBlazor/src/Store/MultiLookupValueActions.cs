/*
 * Declares a field-less fetch record and a result holding multi-key DTOs.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store
{
    public record FetchMultiValuesAction();
    public record FetchMultiKeysResult(
        List<LookupMultiKeyDto> MultiKeyDtos);
}

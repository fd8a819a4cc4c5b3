/*
 * Converts between field map domain objects and their wire DTOs. ToColumnDtos flattens a schema's
 * columns for display, ToFieldDto copies an entry outward, and ToEntry rebuilds an entry from a
 * posted DTO. On the way in, a null hash or current name becomes an empty string and a null Values
 * dictionary is skipped; on the way out, only the current name is defaulted.
 */
using Pelrobex.JobDefinition.FieldMaps;
using Pelrobex.JobDefinition.Model;
using Pelrobex.Resources;
using System.Collections.Generic;

namespace Pelrobex.InternalServices.Integration.Controllers
{
    /// <summary>
    /// Converts field map schemas and entries to and from their wire DTOs.
    /// </summary>
    internal static class FieldMapDtoMapper
    {
        public static List<FieldMapColumnDto> ToColumnDtos(FieldMapSchema schema)
        {
            List<FieldMapColumnDto> columns = new List<FieldMapColumnDto>();
            foreach (FieldMapColumn column in schema.Columns)
            {
                // Kind is sent as the enum member's name string, not its number, so clients
                // compare names.
                columns.Add(new FieldMapColumnDto
                {
                    Key = column.Attribute,
                    Header = column.Header,
                    Kind = column.Kind.ToString(),
                    ReadOnly = column.IsReadOnly,
                    Visible = column.IsVisible
                });
            }
            return columns;
        }

        public static FieldMapFieldDto ToFieldDto(FieldMapEntry entry)
        {
            // FieldType travels as its integer value, and ToEntry casts it straight back to the
            // enum.
            FieldMapFieldDto dto = new FieldMapFieldDto
            {
                FieldHash = entry.FieldHash,
                CurrentFieldName = entry.CurrentFieldName ?? string.Empty,
                FieldName = entry.FieldName,
                FieldType = (int)entry.FieldType,
                Selected = entry.Selected,
                FromParent = entry.FromParent
            };

            foreach (KeyValuePair<string, string> value in entry.Values)
            {
                dto.Values[value.Key] = value.Value;
            }
            return dto;
        }

        /// <summary>
        /// Selected comes from the caller's argument, not from the DTO, and FromParent is not read
        /// back into the entry.
        /// </summary>
        public static FieldMapEntry ToEntry(FieldMapFieldDto field, bool selected)
        {
            FieldMapEntry entry = new FieldMapEntry
            {
                FieldHash = field.FieldHash ?? string.Empty,
                FieldName = field.FieldName,
                CurrentFieldName = field.CurrentFieldName ?? string.Empty,
                FieldType = (IntManFieldTypeEnum)field.FieldType,
                Selected = selected
            };

            if (field.Values != null)
            {
                foreach (KeyValuePair<string, string> value in field.Values)
                {
                    entry.Values[value.Key] = value.Value;
                }
            }
            return entry;
        }
    }
}

/*
 * Data shapes for database writer setup: column and table descriptors, response wrappers listing
 * each, and a reset request keyed by transform hash.
 */
using System;
using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Model.WriterSetup
{
    /// <summary>
    /// Column Type is held as free text rather than an enum.
    /// </summary>
    public class DbWriterColumnDto
    {
        public string Id { get; set; }

        public string Group { get; set; }

        public string Type { get; set; }
    }

    public class DbWriterColumnsResponse
    {
        public List<DbWriterColumnDto> Columns { get; set; }
    }

    public class DbWriterResetRequest
    {
        public string TransformHash { get; set; }
    }

    public class DbWriterTableDto
    {
        public string Id { get; set; }
    }

    public class DbWriterTablesResponse
    {
        public List<DbWriterTableDto> Tables { get; set; }
    }
}

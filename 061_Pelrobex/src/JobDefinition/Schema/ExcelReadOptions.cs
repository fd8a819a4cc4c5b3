namespace Pelrobex.JobDefinition.Schema
{
    // Resolved Excel worksheet read configuration, extending the CSV options.
    public class ExcelReadOptions : CsvReadOptions
    {
        // The configured worksheet's id.
        public string WorksheetId { get; set; }
    }
}

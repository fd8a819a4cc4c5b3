namespace Pelrobex.JobDefinition.Schema
{
    // The natural detection, the shape settings used and the resulting projected snapshot.
    public class SchemaDetectionResult
    {
        /// <summary>
        /// Natural is the unprojected detection, the form the cache holds.
        /// </summary>
        public SchemaSnapshot Natural { get; set; }
        public SchemaSnapshot Projected { get; set; }
        public SchemaShapeSettings Shape { get; set; }
    }
}

using System.Collections.Generic;

namespace Pelrobex.JobDefinition.Schema
{
    // Resolved XML element-shape detection configuration - namespace context, the document root
    // to scope shape over, thresholds and caps.
    public class XmlReadOptions
    {
        // Effective document root path; empty when shape is to be derived from the whole document.
        public string RootPath { get; set; }
        public List<string> NamespaceDeclarations { get; set; } = new List<string>();
        /// <summary>
        /// These defaults apply whenever the resolved configuration leaves them unset.
        /// </summary>
        public int PivotThreshold { get; set; } = 5;
        public int MaxSampleValuesPerPath { get; set; } = 3;
        public int MaxSampleValueLength { get; set; } = 40;
        // Detection byte cap.
        public long MaxBytes { get; set; } = 10L * 1024 * 1024;
    }
}

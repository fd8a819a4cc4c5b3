/*
 * Checks that schema detection over sample XML keeps an xml:lang attribute as a field.
 */
using System.Linq;
using Pelrobex.JobDefinition.Schema;
using Xunit;

namespace JobDefinition.Tests
{
    /// <summary>Detecting the schema of a reader's sample data.</summary>
    public class SchemaDetectionTests
    {
        [Fact]
        public void XmlWithAnXmlLangAttributeIsDetectedWithThatAttributeAsAField()
        {
            var reader = new XmlSchemaReader(
                "<Orders><Order xml:lang=\"en\"><No>1</No></Order><Order xml:lang=\"fr\"><No>2</No></Order></Orders>", null);

            SchemaSnapshot snapshot = reader.DetectSchema();

            // A field matches by its SourcePath, or by its Name when that is null, ending in
            // "@xml:lang".
            Assert.Contains(snapshot.Records.SelectMany(r => r.Fields), f => (f.SourcePath ?? f.Name).EndsWith("@xml:lang"));
        }
    }
}

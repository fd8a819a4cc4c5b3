/*
 * Checks that JobDefinitionUpdater brings a version-4.11 definition, loaded from an XML string, up
 * to CURRENT_VERSION. The update runs each version step in turn and returns messages about them;
 * the test then reads the options that several steps add or change on the reader and the two
 * writers, and looks for the annotations section.
 */
using System.Threading.Tasks;
using System.Xml;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Update;
using Pelrobex.Resources;
using Xunit;

namespace JobDefinition.Tests
{
    public class JobDefinitionUpdaterTests
    {
        // A 4.11 definition: a CSV reader feeding an XML writer that posts over HTTP (keyed rewrite) and a CSV file
        // writer; no annotations section yet.
        private const string VERSION_4_11_JOB =
            "<MAPPING version=\"4.11\"><OPTIONS><OPTION name=\"id\" value=\"OLDJOB\" /></OPTIONS><TRANSFORMS>" +
            "<TRANSFORM id=\"Reader\" parentid=\"\" type=\"1\" hashcode=\"RDR1\" priority=\"1\"><AUDIT><OPTIONS /></AUDIT><OPTIONS>" +
            "<OPTION name=\"readertype\" value=\"1\" /><OPTION name=\"delimiter\" value=\",\" /></OPTIONS>" +
            "<TRANSFORMDETAIL><RECORDS><RECORD id=\"Rec\" parentid=\"\" hashcode=\"REC1\"><FIELD name=\"A\" type=\"3\" hashcode=\"FLD1\" /></RECORD></RECORDS></TRANSFORMDETAIL>" +
            "<IOCONTROLLER type=\"1\"><OPTIONS /></IOCONTROLLER></TRANSFORM>" +
            "<TRANSFORM id=\"Post\" parentid=\"Reader\" type=\"2\" hashcode=\"WRT1\" priority=\"1\"><AUDIT><OPTIONS /></AUDIT><OPTIONS>" +
            "<OPTION name=\"writertype\" value=\"4\" /><OPTION name=\"rewrite\" value=\"3\" /></OPTIONS>" +
            "<TRANSFORMDETAIL><RECORDS /></TRANSFORMDETAIL><IOCONTROLLER type=\"4\"><OPTIONS /></IOCONTROLLER></TRANSFORM>" +
            "<TRANSFORM id=\"File\" parentid=\"Reader\" type=\"2\" hashcode=\"WRT2\" priority=\"2\"><AUDIT><OPTIONS /></AUDIT><OPTIONS>" +
            "<OPTION name=\"writertype\" value=\"1\" /><OPTION name=\"delimiter\" value=\",\" /></OPTIONS>" +
            "<TRANSFORMDETAIL><RECORDS /></TRANSFORMDETAIL><IOCONTROLLER type=\"1\"><OPTIONS /></IOCONTROLLER></TRANSFORM>" +
            "</TRANSFORMS><RPTGRPS /></MAPPING>";

        [Fact]
        public async Task OldDefinitionIsBroughtToTheCurrentVersionStepByStep()
        {
            // Loaded from a string, so no file is involved.
            var document = new XmlDocument();
            document.LoadXml(VERSION_4_11_JOB);
            var jobDef = new Pelrobex.JobDefinition.JobDefinition(document);

            // The updater is built with all five dependencies null and called with null as its
            // second argument; this definition is expected to upgrade without them.
            var messages = await new JobDefinitionUpdater(null, null, null, null, null).UpdateJobDefinition(jobDef, null);

            // The version is raised all the way to current, not just one step.
            Assert.Equal(Pelrobex.JobDefinition.JobDefinition.CURRENT_VERSION, jobDef.Version);
            // A message naming the 4.26 step shows the updater went that far.
            Assert.Contains(messages, m => m.Contains(GlobalResources.XML_JOB_DEF_VERSION_4_26_VAL));
            // 4.20: HTTP writers get a headers option; 4.22: an XML writer over HTTP with keyed rewrite rewrites
            // sequentially; 4.23: CSV readers get the ragged-right option; 4.26: file writers don't create folders.
            TransformDefinition post = jobDef.TransformDefinitionByHash("WRT1");
            // Only the presence of the headers option is checked, not its value.
            Assert.True(post.Options.HasProperty("httpheaders"));
            // The source held rewrite "3"; the option must now hold SequentialText's integer value
            // as a string.
            Assert.Equal(((int)WriterRewriteType.SequentialText).ToString(), post.Options.GetProperty("rewrite"));
            // The reader was saved without a ragged-right option and now has one set to False.
            Assert.Equal(bool.FalseString, jobDef.TransformDefinitionByHash("RDR1").Options.GetProperty(GlobalResources.XML_ATTR_CSV_READ_RAGGED));
            // This option is set on the file writer's IO controller options, not on the
            // transform's own options.
            Assert.Equal(bool.FalseString, jobDef.TransformDefinitionByHash("WRT2").IOController.Options.GetProperty("autocreatefolder"));
            // The source had no ANNOTATIONS node, so the update must add one under MAPPING.
            Assert.NotNull(jobDef.GetXmlNode().SelectSingleNode("/MAPPING/ANNOTATIONS"));
        }
    }
}

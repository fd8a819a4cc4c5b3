/*
 * Checks text handling as the jobs use it: CSV lines, operator splitting, text-to-boolean
 * conversion, URL joining, settings files and built XML nodes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.XPath;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Net;
using Xunit;

namespace Utils.Tests
{
    // Delimited data, selector expressions, field values, URLs and settings files as the jobs read them.
    public class TextParsingTests
    {
        [Fact]
        public void CsvFieldOfOneQuoteIsReadAsIs()
        {
            // A single quote mark inside or making up a whole field must not start a quoted field.
            using var parser = new CSVParser("name,mark\r\nO'Neil,'\r\n", ",", false);
            Assert.Equal(new[] { "name", "mark" }, parser.NextLine());
            Assert.Equal(new[] { "O'Neil", "'" }, parser.NextLine());
        }

        [Fact]
        public void CsvLinePastTheEndIsRefusedInsteadOfWaitedFor()
        {
            using var parser = new CSVParser("a,b\r\n", ",", false);
            parser.NextLine();
            Assert.True(parser.EOF);
            // NextLine runs on its own task so that a hang past the end fails the test after five
            // seconds instead of stalling the run.
            var pastEnd = Task.Run(() => Assert.Throws<InvalidOperationException>(() => parser.NextLine()));
            Assert.True(pastEnd.Wait(5000), "NextLine past the end did not return");
        }

        [Fact]
        public void SelectorSplitsOnWholeOperatorsOutsideQuotesEachTimeItIsRead()
        {
            // Whole operators "and" and "or" become their own tokens, and the text between them is
            // trimmed.
            var tokeniser = new StringTokeniser("and|or", true);
            tokeniser.ParseString("size = 2 and color = 'red'");
            Assert.Equal(new[] { "size = 2", "and", "color = 'red'" }, tokeniser.Select(t => t.Value));

            // The same tokeniser parses a second string; its empty quoted value '' must stay with
            // its operand.
            tokeniser.ParseString("code = '' and size = 2");
            var expected = new[] { "code = ''", "and", "size = 2" };
            Assert.Equal(expected, tokeniser.Select(t => t.Value));
            // Reading the tokens a second time must give the same result, so enumerating them does
            // not use them up.
            Assert.Equal(expected, tokeniser.Select(t => t.Value));
        }

        [Fact]
        public void BitTextOneAndZeroConvertToBoolean()
        {
            Assert.Equal(true, Converter.ConvertFrom(IntManFieldTypeEnum.eBoolean, "1"));
            Assert.Equal(false, Converter.ConvertFrom(IntManFieldTypeEnum.eBoolean, "0"));
        }

        [Fact]
        public void RelativePathWithoutABaseUrlIsKept()
        {
            // With an empty base URL, the relative path comes back unchanged.
            Assert.Equal("orders?page=2", UriUtility.ConditionalURLBuild("", "orders?page=2"));
        }

        [Fact]
        public void SettingsFileTakesNewOptionsAndValues()
        {
            // The file lists JobPath without a value, and WorkPath is not listed at all.
            var file = new ConfigurationFile(new MemoryStream(Encoding.UTF8.GetBytes("<CONFIG><OPTIONS><OPTION name=\"JobPath\" /></OPTIONS></CONFIG>")));
            file.SetConfigSetting("WorkPath", "/srv/work");
            file.SetConfigSetting("JobPath", "/srv/jobs");
            Assert.Equal("/srv/work", file.ConfigurationSetting("WorkPath"));
            Assert.Equal("/srv/jobs", file.ConfigurationSetting("JobPath"));
        }

        [Fact]
        public void GeneratedNodesAreBuiltIntoOneElement()
        {
            var helper = new XPathHelper();
            XPathNavigator root = helper.GenerateNode("vspaccess");
            // The command element goes under the root element, giving one element with one child.
            XPathHelper.InsertNode(helper.GenerateNode("command", "version"), root);
            Assert.Equal("<vspaccess><command>version</command></vspaccess>", root.OuterXml);
        }

        [Fact]
        public void GeneratedNavigatorHoldsItsElement()
        {
            Assert.Equal("<command>version</command>", new XPathHelper().GenerateNavigator("command", "version", null).OuterXml);
        }
    }
}

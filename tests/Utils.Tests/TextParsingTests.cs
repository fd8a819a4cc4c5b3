using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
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
            var pastEnd = Task.Run(() => Assert.Throws<InvalidOperationException>(() => parser.NextLine()));
            Assert.True(pastEnd.Wait(5000), "NextLine past the end did not return");
        }
    }
}

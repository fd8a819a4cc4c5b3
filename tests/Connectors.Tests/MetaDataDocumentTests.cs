/*
 * Checks that MetaDataDocument reads import XML into SystemImport objects, their RecordAttributes
 * views and fields, and that every view ends up with the SYS.ERRORMSG and SYS.WARNINGMSG fields.
 * The first test parses META from a UTF-8 memory stream and reaches imports, views and fields
 * through indexers by id. The second starts from an empty document and adds imports out of order,
 * checking that enumeration follows the id.
 */
using System.IO;
using System.Linq;
using System.Text;
using Pelrobex.Connectors;
using Pelrobex.Resources;
using Xunit;

namespace Connectors.Tests
{
    public class MetaDataDocumentTests
    {
        // A connector metadata file as the connectors embed it: imports, views and their fields.
        private const string META =
            "<IMPORTS>" +
            "<IMPORT id=\"salesorder\" name=\"Sales order\" updateoperation=\"3\"><VIEWS>" +
            "<VIEW id=\"header\" parentid=\"\" name=\"Header\" mandatory=\"true\" table=\"SOP\">" +
            "<FIELD id=\"ref\" name=\"Reference\" type=\"3\" key=\"yes\"/>" +
            "<FIELD id=\"total\" name=\"Total\" type=\"2\" writeback=\"true\"/>" +
            "</VIEW>" +
            "<VIEW id=\"line\" parentid=\"header\" name=\"Line\"><FIELD id=\"SYS.ERRORMSG\" name=\"Error\" type=\"3\"/></VIEW>" +
            "</VIEWS></IMPORT>" +
            "</IMPORTS>";

        [Fact]
        public void ParsesImportsViewsAndFieldsAndAddsTheSystemMessageFields()
        {
            var document = new MetaDataDocument(new MemoryStream(Encoding.UTF8.GetBytes(META)));

            SystemImport import = document["salesorder"];
            Assert.Equal("Sales order", import.Name);
            // The attribute value 3 is expected to come back as the flag combination eInsert |
            // eUpdate.
            Assert.Equal(eERPUpdateOperation.eInsert | eERPUpdateOperation.eUpdate, import.UpdateOperations);

            RecordAttributes header = import["header"];
            Assert.True(header.Mandatory);
            Assert.Equal("Header", header.Description);
            // An attribute with no property of its own, here table, is kept in the Attributes
            // dictionary under its XML name.
            Assert.Equal("SOP", header.Attributes["table"]);
            // Declared fields keep their XML order, and the two system message fields are appended
            // after them.
            Assert.Equal(new[] { "ref", "total", "SYS.ERRORMSG", "SYS.WARNINGMSG" }, header.Fields.Select(f => f.Id).ToArray());
            // The expected types follow the XML: type 3 gives eString and type 2 gives eDecimal.
            Assert.Equal(IntManFieldTypeEnum.eString, header["ref"].FieldType);
            Assert.Equal("yes", header["ref"].Attributes["key"]);
            Assert.Equal(IntManFieldTypeEnum.eDecimal, header["total"].FieldType);
            // writeback="true" sets IsWriteBack, a field without the attribute gets false, and the
            // appended system fields are write-back.
            Assert.True(header["total"].IsWriteBack);
            Assert.False(header["ref"].IsWriteBack);
            Assert.True(header["SYS.WARNINGMSG"].IsWriteBack);

            // A view that declares a system field itself keeps its own and gets only the other.
            RecordAttributes line = import["line"];
            Assert.Equal("header", line.ParentId);
            Assert.Equal(new[] { "SYS.ERRORMSG", "SYS.WARNINGMSG" }, line.Fields.Select(f => f.Id).ToArray());
            // The view's own SYS.ERRORMSG has no writeback attribute, so false here shows it was
            // not swapped for the appended write-back one.
            Assert.False(line["SYS.ERRORMSG"].IsWriteBack);
        }

        [Fact]
        public void AddImportKeepsImportsOrderedById()
        {
            var document = new MetaDataDocument();
            document.AddImport(new SystemImport("supplier", "Supplier", eERPUpdateOperation.eInsert));
            document.AddImport(new SystemImport("customer", "Customer", eERPUpdateOperation.eInsert));
            document.AddImport(new SystemImport("order", "Order", eERPUpdateOperation.eInsert));

            // Enumeration is ordered by id ascending, whatever order AddImport was called in.
            Assert.Equal(new[] { "customer", "order", "supplier" }, document.Select(i => i.Id).ToArray());
        }
    }
}

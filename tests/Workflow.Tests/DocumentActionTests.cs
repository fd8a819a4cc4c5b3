// 026's document actions: the status a document must have before an action may change it.
using Pelrobex.Resources;
using Pelrobex.Utils.Entities;
using Pelrobex.Workflow;
using Xunit;

namespace Workflow.Tests
{
    public class DocumentActionTests
    {
        [Fact]
        public void PostingRefusesADocumentAlreadyPostedAndLeavesItAsItWas()
        {
            var document = new WorkflowDocument { Status = WorkflowDocumentStatus.Posted, UpdatedBy = "entry1" };

            Assert.Throws<WorkflowException>(() => new PostDocument().Process(document, null, "again"));

            Assert.Equal(WorkflowDocumentStatus.Posted, document.Status);
            Assert.Equal("entry1", document.UpdatedBy);
            Assert.Empty(document.Notes);
        }
    }
}

<%@ Page Language="C#" %>
<%-- Test host: puts a document with stored attachments (Ids 7, 9 and 1, in that order) in the session as the workflow
     form does, then has 012's DocumentAttachmentService delete the attachment that ?id= names, as the document
     viewer's delete button does, and shows the attachment list that the service hands back. --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        var doc = new Pelrobex.Utils.Entities.WorkflowDocument();
        foreach (int id in new[] { 7, 9, 1 })
            doc.Attachments.Add(new Pelrobex.Utils.Entities.WorkflowDocumentAttachment { Id = id, Description = "attachment [" + id + "]" });
        Pelrobex.IManWebUI.Workflow.WorkflowDocumentHelper.CurrentWorkflowDocument = doc;
        Items.Text = new Pelrobex.IManWebUI.Workflow.DocumentAttachmentService().DeleteDocument(Request.QueryString["id"]);
    }
</script>
<html><body><asp:Literal ID="Items" runat="server" /></body></html>

<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="UploadControl.ascx.cs" Inherits="Pelrobex.IManWebUI.Upload.UploadControl" %>

<script type="text/javascript">

    function openUploadWindow() {
        var $dialog = jQuery('#dialog-form');
        //Move the dialog back into the form so the FileUpload is included in the submit.
        $dialog.parent().appendTo("form");
        $dialog.dialog('open');
    }


    jQuery(function() {
        var $dialog = jQuery('#dialog-form').dialog({
            title: 'Upload File',
            modal: true,
            autoOpen: false,
            width: 400
        });
    });

</script>

<asp:Panel ID="ViewPanel" runat="server">
</asp:Panel>
<div id="dialog-form" title="Attach File">
    <p>
        <asp:FileUpload ID="FileUpload" runat="server" CssClass="textfield medium" Size="40" Style="height: 18px" Width="250px" />
    </p>
    <div id="uploadButton" runat="server" onclick="javascript:__doPostBack('processUploadFile');return false;">
        Upload
    </div>
</div>

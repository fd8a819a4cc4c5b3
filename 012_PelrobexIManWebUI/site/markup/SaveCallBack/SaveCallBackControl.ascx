<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SaveCallBackControl.ascx.cs" Inherits="Pelrobex.IManWebUI.SaveCallBackControl" %>
<asp:UpdatePanel ID="SaveCallbackHiddenUpdatePanel" runat="server" UpdateMode="Conditional">
    <ContentTemplate>
        <asp:HiddenField ID="SaveCallbackHiddenField" runat="server" />
    </ContentTemplate>
</asp:UpdatePanel>

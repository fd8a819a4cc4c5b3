<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PasswordCtl.aspx.cs" Inherits="Pelrobex.IManWebUI.PasswordCtl.PasswordField" %>
<asp:Panel ID="PwdOuter" runat="server" CssClass="passwordfield">
    <asp:TextBox ID="PasswordTextBox" runat="server" TextMode="Password" CssClass="textfield small" />
</asp:Panel>

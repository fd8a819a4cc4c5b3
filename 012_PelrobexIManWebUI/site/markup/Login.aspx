<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="Pelrobex.IManWebUI.Login" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>

<!DOCTYPE html>
<html>
    <head runat="server">
        <title>iMan</title>
        <link href="css/layout.css" rel="stylesheet" type="text/css" />
    </head>
    <body>
        <form id="form1" runat="server">
            <div class="login">
                <%# LoginLogo %>
                <asp:Label ID="LoginTextLabel" runat="server" Text="<%# LoginText %>" />
                <iman:CustomisedLogin ID="LoginCtrl" runat="server" DisplayRememberMe="false" TitleText="" />
                <asp:ValidationSummary ID="LoginValidationSummary" runat="server" ValidationGroup="LoginCtrl" />
            </div>
        </form>
    </body>
</html>

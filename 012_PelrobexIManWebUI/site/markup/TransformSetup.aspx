<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="TransformSetup.aspx.cs" Inherits="Pelrobex.IManWebUI.TransformSetup" %>

<!DOCTYPE html>
<html>
    <head id="Head1" runat="server">
        <title>Transform Setup</title>
        <script src="jscript/jquery-3.6.1.min.js" type="text/javascript"></script>
    </head>
    <body>
        <form id="form1" runat="server">
            <asp:ScriptManager ID="PageScriptManager" runat="server" EnablePageMethods="true" />
            <asp:Panel ID="ContentPanel" runat="server" CssClass="transformsetup" />
        </form>
    </body>
</html>

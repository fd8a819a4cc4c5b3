<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OAuthAuthorisationResult.aspx.cs" Inherits="Pelrobex.IManWebUI.Setup.OAuthAuthorisationResult" %>

<!DOCTYPE html>
<html>
    <head runat="server">
        <title>Authorisation</title>
    </head>
    <body>
        <form id="form1" runat="server">
            <div class="authresult">
                <asp:Image ID="ResultImage" runat="server" AlternateText="" />
                <p id="ResultT" runat="server"></p>
                <input type="button" value="Close" onclick="window.close();" />
            </div>
        </form>
    </body>
</html>

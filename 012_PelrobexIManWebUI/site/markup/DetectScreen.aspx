<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="DetectScreen.aspx.cs" Inherits="Pelrobex.IManWebUI.DetectScreen" %>

<!DOCTYPE html>
<html>
    <head runat="server">
        <title>iMan</title>
        <script type="text/javascript">
            // Sends the screen's resolution and zoom to the page, which keeps them in the session and opens the designer.
            window.onload = function () {
                if (window.location.search.indexOf('action=') < 0) {
                    var zoom = Math.round((window.outerWidth / window.innerWidth) * 100) / 100;
                    window.location.replace('DetectScreen.aspx?action=set&res=' + screen.width + 'x' + screen.height + '&z=' + zoom);
                }
            };
        </script>
    </head>
    <body>
        <form id="form1" runat="server">
            <asp:ScriptManager ID="PageScriptManager" runat="server" />
        </form>
    </body>
</html>

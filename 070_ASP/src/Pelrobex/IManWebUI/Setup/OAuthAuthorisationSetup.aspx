<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OAuthAuthorisationSetup.aspx.cs" Inherits="Pelrobex.IManWebUI.Setup.OAuthAuthorisationSetup" ValidateRequestMode="Disabled" %>

<!DOCTYPE html>

<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <title>OAuth & Authorisation Setup</title>
    <script src="../jscript/jquery-3.6.1.min.js" type="text/javascript"> </script>
</head>
<body>
    <div class="connector-auth-form-box">
        <h3><%= HeaderText %> </h3>
        <form id="form1" runat="server">
            <asp:ScriptManager ID="PageScriptManager" runat="server" LoadScriptsBeforeUI="true" EnablePartialRendering="true" EnablePageMethods="true" ScriptMode="Release" EnableScriptGlobalization="true">
                <CompositeScript>
                    <Scripts>
                        <asp:ScriptReference Name="Pelrobex.IManWebUI.jscript.Encoder.js" Assembly="Pelrobex.IManWebUI" />
                    </Scripts>
                </CompositeScript>
            </asp:ScriptManager>

            <script type="text/javascript">
                jQuery(document).ready(function () {
                    jQuery('#preview-spin').show();

                    __doPostBack('<%= AuthBtnUpdatePanel.ClientID %>', 'InitiateAuthorisation');
                });
            </script>

            <div class="connector-setup-form">
                <asp:UpdatePanel ID="AuthBtnUpdatePanel" runat="server">
                    <ContentTemplate>
                        <div id="preview-spin-outer" style="display: inline">
                            <div id="preview-spin" class="connector-setup-spin">
                                <div class="bounce1"></div>
                                <div class="bounce2"></div>
                                <div class="bounce3"></div>
                            </div>
                        </div>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </div>
        </form>
    </div>
</body>
</html>

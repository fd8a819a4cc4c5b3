<%@ Page Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.Test.SyncfusionWindow" Debug="true" EnableViewStateMac="true" ValidateRequest="false" EnableEventValidation="false" enableSessionState="true" %>

<%@ Register Assembly="Syncfusion.Shared.Web, Version=7.3460.0.40, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89" Namespace="Syncfusion.Web.UI.WebControls.Shared" TagPrefix="syncfusion" %>

<!DOCTYPE html>
<html>
    <head runat="server">
        <title></title>
    </head>
    <body>
        <form id="form1" runat="server">
            <asp:ScriptManager ID="PageScriptManager" runat="server" EnablePageMethods="False" ScriptMode="Release">
            </asp:ScriptManager>
            <div>
                <syncfusion:Window ID="ErrorMsgWindow" runat="server" Height="300px" ShowHeader="True" Title="Errors" Width="550px" IconImageUrl="~/images/icon-alert.gif" ResizeMode="TopBottomLeftRight">
                    <ContentControls>
                        <asp:Panel ID="WindowOuterPanel" runat="server">
                        </asp:Panel>
                    </ContentControls>
                </syncfusion:Window>
            </div>
        </form>
    </body>
</html>

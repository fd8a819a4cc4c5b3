<%@ Page Title="" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="SaveCallbackTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.SaveCallbackTest" ValidateRequestMode="Disabled" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagPrefix="uc1" TagName="SaveCallBackControl" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <script type="text/javascript">
        function runClient() {
    
            var msg = '';
            for (var i = 0; i < document.getElementById('clientText').value; i++) {
                msg = msg + 'This is a long, long, long, long, long, long, long, long, long client message - ' + i + '<br>';
            }
            msg = '<div>' + msg + '</div>';
            errRpt.setClientCallback(true, function (clicked) {
                window.alert(clicked);
            }, '', msg, 'Client Window', 'CSave', 'CCancel');

            return false;
        }
</script>
    <div>
        Client Messages <input id="clientText" value="0" />
        <button id="clientInvoke" onclick="runClient();return false;">Client Click</button>
    </div>

    <div>
        Server <asp:TextBox ID="CtlTestTxtBox" runat="server"></asp:TextBox>
    </div>
    <uc1:SaveCallBackControl ID="SaveCallbackCtl" runat="server" ConfirmationTitle="This Test" ConfirmationText="This should be some text that appears at the very top of the pages?" ClientObjectID="errRpt" />
    <asp:UpdatePanel ID="BtnUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div>
                <asp:Button ID="OpenBtn" runat="server" Text="Open" OnClick="OpenBtn_Click" />
            </div>
            <div>
                <asp:Label ID="SaveCallBackResultLbl" runat="server" Text=""></asp:Label>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>

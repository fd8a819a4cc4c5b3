<%@ Page Title="" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="PasswordCtlTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.PasswordCtlTest" %>
<%@ Register Src="~/PasswordCtl/PasswordField.ascx" TagName="PasswordField" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">
        function createBadPControl() {

            var BAD_TOKEN = 'badtoken';

            pwordCtl = null;

            pwordCtl = new PWordCtl('<%= PasswordCtl.ClientID %>', BAD_TOKEN);
        }

    </script>

    <uc1:PasswordField ID="PasswordCtl" runat="server" />
    <asp:UpdatePanel ID="Panel" runat="server">
        <ContentTemplate>
            <div style="padding-top: 20px">
                <asp:Button ID="GetPasswordBtn" runat="server" Text="GetPassword" OnClick="GetPasswordBtn_Click" />
                <div style="padding-top: 20px">
                    <asp:Label ID="PasswordLbl" runat="server"></asp:Label>
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <div style="padding-top: 20px">
        <asp:Button ID="BadButton" runat="server" Text="Create Bad Control" OnClick="BadBtn_Click" />
    </div>
    <div style="padding-top: 20px">
        <asp:Label ID="ActionLbl" runat="server"></asp:Label>
    </div>

</asp:Content>

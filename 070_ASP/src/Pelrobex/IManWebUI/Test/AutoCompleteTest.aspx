<%@ Page Title="" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="AutoCompleteTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.AutoCompleteTest" ValidateRequestMode="Disabled" %>
<%@ Register TagPrefix="iman" Namespace="Pelrobex.IManWebUI.Controls" Assembly="Pelrobex.IManWebUI" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">

        

    </script>

    <asp:UpdatePanel ID="UP" runat="server">
        <ContentTemplate>
            <div>
                <iman:AutoCompletCtl ID="AutoCompletCtl1" runat="server" CssClass="large" DataSource='<%# Items1 %>' Value='<%# ItemValue %>' />
            </div>
            <div>
                <asp:Button ID="PostBtn" runat="server" Text="Post" OnClick="PostBtn_Click" />
            </div>
            <div>
                <iman:AutoCompletCtl ID="AutoCompletCtl2" runat="server" CssClass="large" DataSource='<%# Items2 %>' Value='<%# ItemValue %>' />
            </div>

            <div>
                <asp:Label ID="ValueLabel1" runat="server" />
            </div>


            <div>
                <asp:Label ID="ValueLabel2" runat="server" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>

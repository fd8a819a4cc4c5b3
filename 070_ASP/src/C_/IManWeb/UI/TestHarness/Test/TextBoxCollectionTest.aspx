<%@ Page Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="TextBoxCollectionTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.TextBoxCollectionTest" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <asp:UpdatePanel ID="UpdatePanel" runat="server">
        <ContentTemplate>

            <div style="width:550px">
                <imw:TextBoxCollectionCtl ID='TextBoxCollectionCtl' runat='server' 
                      DataSource='<%# Items %>' title='Custom Parameter'/>
            </div>
            <div>
                <asp:Button ID='PostBtn' runat='server' Text='Post' onclick="PostBtn_Click" />
            </div>
            <div>
            </div>

            <div>
                <asp:Label ID='ValueLabel' runat='server' />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>

<%@ Page Title="" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="SystemConnectorSelectorForm.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.SystemConnectorSelectorForm" ValidateRequestMode="Disabled" %>
<%@ Register Src="~/SystemConnectionSelector.ascx" TagPrefix="uc1" TagName="SystemConnectionSelector" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
<uc1:SystemConnectionSelector ID="SystemConnectionSelector" runat="server" SelectedAssembly='<%# Assembly %>' SelectedVersion='<%# Version %>' />
</asp:Content>

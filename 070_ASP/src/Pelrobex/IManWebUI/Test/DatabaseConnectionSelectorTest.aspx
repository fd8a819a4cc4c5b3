<%@ Page Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="DatabaseConnectionSelectorTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.DatabaseConnectionSelectorTest" %>
<%@ Register Src="~/DatabaseConnectionSelector.ascx" TagName="DatabaseConnectionSelector" TagPrefix="uc1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">
        jQuery(function() {
            jQuery('#<%= EnableDisableChkBox.ClientID %>').click(function() {
                databaseConnectionSelector.enableDisableDatabaseConnection(jQuery(this).attr('checked'));
            });
        });
    </script>

    <uc1:DatabaseConnectionSelector ID="DatabaseConnectionSelector" runat="server" DatabaseConnection="ManagedId=IMAN" />
    <div>
        <asp:Button ID="GetValue" runat="server" Text="Get Value" OnClick="GetValue_Click" />
    </div>
    <div>
        <asp:Label ID="ValueLabel" runat="server"></asp:Label>
    </div>
    <div>
        Enable Disble Control
        <asp:CheckBox ID="EnableDisableChkBox" runat="server" AutoPostBack="false" />
    </div>
</asp:Content>

<%@ Page Language="C#" MasterPageFile="~/Test/TestHarness.Master" 
    AutoEventWireup="true" CodeBehind="DynamicUISetupTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.DynamicUISetupTest" 
    ValidateRequest="false"%>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript"> </script>

    <p>
        <span class="inputname">Instance</span>
        <asp:DropDownList ID="InstanceDropDown" runat="server" DataSource="<%# Instances %>"
                DataTextField="Description" DataValueField="Id" OnSelectedIndexChanged="InstanceDropDown_Changed" AutoPostBack="true"
        ></asp:DropDownList>
    </p>
    <p>
        <span class="inputname">Field</span>
        <asp:DropDownList ID="FieldListDropDown" runat="server" DataSource="<%# Fields %>"
            OnSelectedIndexChanged="FieldListDropDown_Changed" AutoPostBack="true"></asp:DropDownList>
    </p>
    <div style="margin-left: 10px">
        <DynamicUI:DynamicUICtlSetup ID="DynamicUICtlSetup" runat="server"  />
    </div>
</asp:Content>

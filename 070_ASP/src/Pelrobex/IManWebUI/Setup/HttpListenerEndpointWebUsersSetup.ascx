<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="HttpListenerEndpointWebUsersSetup.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.HttpListenerEndpointWebUsersSetup" %>

<h3><%# GetEndpointName() %> Endpoint Webusers</h3>

<div class="control-section">
    <div class="dual-list-wrapper" style="width:60%;display: flex;">
            <div class="dual-list-deselectedusers" style="width:45%">
                <h4>Unassigned Users</h4>
                <input id="deselectedusers-listbox" />
            </div>
            <div class="dual-list-selectusers" style="width:45%;margin-left:15px">
                <h4>Permitted Users</h4>
                <input id="selectusers-listbox">
            </div>
    </div>
</div>


<asp:Button CssClass="button save save-pad-top" Text="Save Users" Width="120px" ID="SaveRtnBtn" runat="server" />

<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="WorkflowSetupOptions.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.WorkflowSetupOptions" %>
<div>
    <h3>
        Workflow Options
    </h3>
    <div>
        <asp:UpdatePanel ID="WorkflowOptionUpdatePanel" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <p>
                    <span class="inputname">Mail Server</span>
                    <asp:DropDownList ID="MailServerDropDown" runat="server" CssClass="medium" DataValueField="Description" DataTextField="Description" DataSource='<%# MailServers %>' />
                </p>
                <p>
                    <span class="inputname">Admin Email Address</span>
                    <asp:TextBox ID="ReplyEmailAddressTB" runat="server" MaxLength="120" CssClass="textfield medium" Text='<%# ReplyEmailAddress %>' />
                </p>
                <p>
                    <span class="inputname">Disable Notifications</span>
                    <asp:CheckBox ID="DisableNotificationChkBox" runat="server" Checked='<%# DisableNotifications %>' />
                </p>
                <p>
                    <span class="inputname">Administrator User</span>
                    <asp:DropDownList ID="AdminUserDropDown" runat="server" CssClass="medium" DataValueField="UserId" DataTextField="UserName" DataSource='<%# Users %>' />
                </p>
                <br />
                <asp:Button ID="SaveButton" runat="server" CssClass="button save" Text="Save" OnClick="SaveButton_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
</div>

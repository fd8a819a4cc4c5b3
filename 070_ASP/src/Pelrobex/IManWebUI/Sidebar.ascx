<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Sidebar.ascx.cs" Inherits="Pelrobex.IManWebUI.Sidebar" %>

<aside id="sidebar" class="sidebar <%= IsCollapsed ? "collapsed" : "" %>">
    <div class="sidebar-layout">
        <div class="sidebar-header">
            <div class="pro-sidebar-logo">
                <div>
                    <asp:Image ID="LogoImage" runat="server" ImageUrl="~/images/pelrobex.jpg" AlternateText="Pelrobex logo" />
                </div>
                <div class="logo-text">
                    <asp:Image ID="LogoTextImage" runat="server" ImageUrl="~/images/pelrobex-text.PNG" AlternateText="Pelrobex" CssClass="logo-text-image" />
                </div>
            </div>
        </div>
        <div class="sidebar-content">
            <nav class="menu">
                <ul>
                    <li class="menu-item">
                        <asp:LinkButton ID="LogoutButton" runat="server" CausesValidation="false" CssClass="menu-link" OnClick="Logout_OnClick">
                            <span class="menu-icon">
                                <i class="fa fa-sign-out-alt"></i>
                            </span>
                            <span class="menu-text">Logout</span>
                        </asp:LinkButton>
                    </li>
                </ul>
            </nav>
        </div>
    </div>
</aside>

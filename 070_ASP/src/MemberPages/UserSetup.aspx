 <%@ Page Language="C#" MasterPageFile="~/IntManAdmin.Master" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.UserSetup" Title="<%$ Resources:IManAdmin, PAGE_NAME_USER_PREFS %>" ValidateRequestMode="Disabled" %>

 <%@ Register Src="UserConfig.ascx" TagName="UserConfig" TagPrefix="uc1" %>

 <asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <div class="usercontentsetup">
        <div class="usercontentframe">
            <h3>User Preferences & Options</h3>
            <uc1:UserConfig ID="UserConfig" IsUserAccess="true" runat="server" />
        </div>
    </div>
 </asp:Content>

<%@ Page Language="C#" %>
<%-- Test host: the user settings form as the user preferences page (MemberPages/UserSetup.aspx) places it, without
     that page's first-load binding to the signed-in user, so that its Save rules can be posted to. --%>
<%@ Register Src="~/MemberPages/UserConfig.ascx" TagName="UserConfig" TagPrefix="uc1" %>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:UserConfig ID="UserConfig" IsUserAccess="true" runat="server" />
</form></body></html>

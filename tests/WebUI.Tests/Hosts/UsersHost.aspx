<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's Users control (070's markup) and binds it, as the setup page's SetPage does
     (LoadControl of ~/Setup/Users.ascx, then DataBind), without the setup page's signed-in user check. --%>
<%@ Register Src="~/Setup/Users.ascx" TagName="Users" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { UserSetup.DataBind(); }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:Users ID="UserSetup" runat="server" />
</form></body></html>

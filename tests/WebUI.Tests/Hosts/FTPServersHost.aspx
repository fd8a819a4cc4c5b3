<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's FTPServers control and binds it, as the setup page's SetPage does
     (LoadControl of ~/Setup/FTPServers.ascx, then DataBind), without the setup page's signed-in user check. --%>
<%@ Register Src="~/Setup/FTPServers.ascx" TagName="FTPServers" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { FtpServers.DataBind(); }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:FTPServers ID="FtpServers" runat="server" />
</form></body></html>

<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's SystemConnectors control and binds it, as the setup page's SetPage does
     (LoadControl of ~/Setup/SystemConnectors.ascx, then DataBind), without the setup page's signed-in user check. --%>
<%@ Register Src="~/Setup/SystemConnectors.ascx" TagName="SystemConnectors" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { Connectors.DataBind(); }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:SystemConnectors ID="Connectors" runat="server" />
</form></body></html>

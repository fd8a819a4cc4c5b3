<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's Webservice Behaviour control and binds it, as the setup page's SetPage does
     (LoadControl of ~/Setup/WebserviceBehaviour.ascx, then DataBind), without the setup page's signed-in user check. --%>
<%@ Register Src="~/Setup/WebserviceBehaviour.ascx" TagName="WebserviceBehaviour" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { Behaviour.DataBind(); }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:WebserviceBehaviour ID="Behaviour" runat="server" />
</form></body></html>

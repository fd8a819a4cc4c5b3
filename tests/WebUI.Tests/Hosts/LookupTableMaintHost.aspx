<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's LookupTableMaint control and binds it, as the setup page's SetPage does
     (LoadControl of ~/Setup/LookupTableMaint.ascx, then DataBind), without the setup page's signed-in user check. --%>
<%@ Register Src="~/Setup/LookupTableMaint.ascx" TagName="LookupTableMaint" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e) { LookupTableMaint.DataBind(); }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:LookupTableMaint ID="LookupTableMaint" runat="server" />
</form></body></html>

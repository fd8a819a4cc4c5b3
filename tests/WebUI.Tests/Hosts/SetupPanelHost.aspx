<%@ Page Language="C#" %>
<%-- Test host: loads the setup panel named by ?panel= as the setup page's SetPage does (LoadControl of
     ~/Setup/<panel>.ascx, ID "DynamicID", added to the placeholder, then DataBind), without the setup page's signed-in
     user check. --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Control ctl = LoadControl("~/Setup/" + Request.QueryString["panel"] + ".ascx");
        ctl.ID = "DynamicID";
        ControllerPanel.Controls.Add(ctl);
        ctl.DataBind();
    }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<asp:PlaceHolder ID="ControllerPanel" runat="server" />
</form></body></html>

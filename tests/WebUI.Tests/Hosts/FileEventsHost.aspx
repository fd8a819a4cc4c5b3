<%@ Page Language="C#" %>
<%-- Test host: places the setup panel's FileEvents control as the setup page's SetPage does, without the setup page's
     signed-in user check; then adds a file event with its ID left blank and deletes it through the control's
     FileEventDS, as the grid's add and delete buttons do (the record's WATCHID as the key), and shows the rows deleted. --%>
<%@ Register Src="~/Setup/FileEvents.ascx" TagName="FileEvents" TagPrefix="uc1" %>
<script runat="server">
    protected void Page_PreRender(object sender, EventArgs e)
    {
        var view = ((IDataSource)FileEvents.FindControl("FileEventDS")).GetView(string.Empty);
        view.Insert(new System.Collections.Hashtable { { "WATCHID", "" }, { "WATCHDESC", "blank" }, { "PATH", "/tmp" }, { "FILTER", "*" }, { "JOBID", "JOB" }, { "WATCHTYPE", "1" } }, (rows, error) => false);
        view.Delete(new System.Collections.Hashtable { { "WATCHID", "" } }, null, (rows, error) => { Deleted.Text = "deleted " + rows; return false; });
    }
</script>
<html><body><form id="form1" runat="server"><asp:ScriptManager ID="ScriptManager" runat="server" />
<uc1:FileEvents ID="FileEvents" runat="server" />
</form><asp:Literal ID="Deleted" runat="server" /></body></html>

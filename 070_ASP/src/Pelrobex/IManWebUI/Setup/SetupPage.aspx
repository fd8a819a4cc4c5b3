<%@ Page Title="<%$ Resources:IManAdmin, PAGE_NAME_SETUP %>" Language="C#" MasterPageFile="~/IntManAdmin.Master" Debug="true" CodeBehind="setuppage.aspx.cs" Inherits="Pelrobex.IManWebUI.Setup.SetupPage" %>
<%@ MasterType VirtualPath="~/IntManAdmin.Master" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagPrefix="uc1" TagName="SaveCallBackControl" %>
<%@ Register Assembly="Syncfusion.Tools.Web" Namespace="Syncfusion.Web.UI.WebControls.Tools" TagPrefix="syncfusion" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <iman:WaitingPopup runat="server" DivId="popupDiv" />
    <script type="text/javascript">

        function AddJobToListBox(srcListBox, srcValues, destListBox, destValues, addType) {

            var unSelectedListBox = document.getElementById(srcListBox);
            var selectedListBox = document.getElementById(destListBox);
            alert(unSelectedListBox != null);
            alert(selectedListBox != null);
            if (addType == "One") {
                for (var i = 0; i < unSelectedListBox.length; i++) {
                    if (unSelectedListBox.options[i].selected) {
                        var opt = document.createElement("option");
                        selectedListBox.options.add(opt);
                        // Assign text and value to Option object
                        opt.text = unSelectedListBox.options[i].text;
                        opt.value = unSelectedListBox.options[i].value;
                    }
                }
            }
            persistOptionsList(unSelectedListBox, srcValues, selectedListBox, destValues);
        }

        function persistOptionsList(srcListBox, srcValues, destListBox, destValues) {
            var optionsList = '';
            for (var i = 0; i < srcListBox.options.length; i++) {
                var optionText = srcListBox.options[i].text;
                var optionValue = srcListBox.options[i].value;

                if (optionsList.length > 0)
                    optionsList += ';';

                optionsList += optionText + ':' + optionValue;
            }
            document.getElementById(srcValues).value = optionsList;

            optionsList = '';
            for (var i = 0; i < destListBox.options.length; i++) {
                var optionText = destListBox.options[i].text;
                var optionValue = destListBox.options[i].value;

                if (optionsList.length > 0)
                    optionsList += ';';

                optionsList += optionText + ':' + optionValue;
            }
            document.getElementById(destValues).value = optionsList;
        }
    </script>

    <asp:UpdatePanel ID="GroupBarUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="contentsetup">
                <div class="setupcontentleft">
                    <syncfusion:GroupBar ID="AdminGroupBar" runat="server" Width="121px" AutoFormat="Windows Classic"
                        AutoPostBackOnSelect="True" ExpandSingleGroup="False" DefaultTopItemSpacing="5"
                        MultiPageID="AdminMultiPage" OnItemSelect="AdminGroupBar_OnItemSelect">
                        <Items>
                            <syncfusion:GroupBarItem Text="VBScript &amp; Lookups" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="LookupTableMaintItem" Text="Lookup Table Maint" PageViewID="LookupTableMaint" />
                                    <syncfusion:GroupBarItem ID="LookupTablesItem" Text="Lookup Tables" PageViewID="LookupTables" />
                                    <syncfusion:GroupBarItem ID="LookupsItem" Text="Lookups" PageViewID="Lookups" />
                                    <syncfusion:GroupBarItem ID="CounterItem" Text="Counters" PageViewID="Counters" />
                                    <syncfusion:GroupBarItem ID="CommonFunctionsItem" Text="Common Functions" PageViewID="CommonFunctions" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Webservices" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="BasicAuthItem" Text="Basic Authentication" PageViewID="BasicAuth" />
                                    <syncfusion:GroupBarItem ID="OAuthsItem" Text="OAuth 2.0 Authentication" PageViewID="OAuths" />
                                    <syncfusion:GroupBarItem ID="WebserviceBehaviourItem" Text="Webservice Behaviour" PageViewID="WebserviceBehaviour" />
                                    <syncfusion:GroupBarItem ID="WebserviceLookupItem" Text="Webservice Lookups" PageViewID="WebserviceLookup" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Web API" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="CustomPropertySetsSetup" Text="Custom Property Sets" PageViewID="CustomPropertySetsSetup" />
                                    <syncfusion:GroupBarItem ID="HttpListenerEndpoint" Text="API Endpoint" PageViewID="HttpListenerEndpoint" />
                                    <syncfusion:GroupBarItem ID="WebUser" Text="Web User" PageViewID="WebUser" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Setup Items" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="DBConnectionsItem" Text="Database Connections" PageViewID="DBConnections" />
                                    <syncfusion:GroupBarItem ID="SmtpServersItem" Text="SMTP Servers" PageViewID="SmtpServers" />
                                    <syncfusion:GroupBarItem ID="PopServersItem" Text="POP3 Servers" PageViewID="PopServers" />
                                    <syncfusion:GroupBarItem ID="EmailGrpsItem" Text="Email Groups" PageViewID="EmailGrps" />
                                    <syncfusion:GroupBarItem ID="FTPServersItem" Text="FTP Servers" PageViewID="FTPServers" />
                                    <syncfusion:GroupBarItem ID="SystemConnectorsItem" Text="System Connectors" PageViewID="SystemConnectors" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Scheduling" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="FileEventsItem" Text="File Events" PageViewID="FileEvents" />
                                    <syncfusion:GroupBarItem ID="MonitorsItem" Text="Monitors" PageViewID="Monitors" />
                                    <syncfusion:GroupBarItem ID="SchedulingOptionsItem" Text="Scheduling" PageViewID="SchedulingOptions" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Security" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="UsersItem" Text="Users" PageViewID="Users" />
                                </Items>
                            </syncfusion:GroupBarItem>
                            <syncfusion:GroupBarItem Text="Help" Expanded="True">
                                <Items>
                                    <syncfusion:GroupBarItem ID="VersionsItem" Text="Versions" PageViewID="Versions" />
                                </Items>
                            </syncfusion:GroupBarItem>
                        </Items>
                    </syncfusion:GroupBar>
                </div>
                <div class="setupcontentright">
                    <iman:DynamicControlsPlaceholder ID="ControllerPanel" runat="server" OnControlRestored="ControllerPanel_ControlRestored" />
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <uc1:SaveCallBackControl ID="ErrorReport" runat="server" ClientObjectID="errorReport" />
    <div id="saveCallbackErrorDiv2"></div>
</asp:Content>

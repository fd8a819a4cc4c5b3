<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SetupPanel.ascx.cs" Inherits="Pelrobex.IManWebUI.SetupPanel" %>

<div id="setupPanel" class="setup-panel">
    <div class="panel-header">
        <div class="panel-title">
            <span>Setup</span>
        </div>
        <button type="button" class="panel-close" onclick="hideSetupPanel()">
            <i class="fa fa-times"></i>
        </button>
    </div>
    <div class="panel-content">
        <div class="menu-container">
            <!-- Column 1 -->
            <div class="menu-column">
                <div class="group">
                    <h3>VBSCRIPT & LOOKUPS</h3>
                    <a runat="server" class="panel-link" href="/Setup/LookupTableMaintenancePage" onclick="hideSetupPanel()">Lookup Table Maint</a>
                    <a runat="server" class="panel-link" href="/Setup/LookupTablesPage" onclick="hideSetupPanel()">Lookup Tables</a>
                    <a runat="server" class="panel-link" href="/Setup/LookupsPage" onclick="hideSetupPanel()">Lookups</a>
                    <a runat="server" class="panel-link" href="/Setup/Counters" onclick="hideSetupPanel()">Counters</a>
                    <a runat="server" class="panel-link" href="/Setup/CustomFunctions" onclick="hideSetupPanel()">Common Functions</a>
                </div>
                <div class="group">
                    <h3>WEBSERVICES</h3>
                    <a runat="server" class="panel-link" href="/Setup/BasicAuthorisation" onclick="hideSetupPanel()">Basic Authentication</a>
                    <a class="panel-link" href="/Setup/OAuth" onclick="hideSetupPanel()">OAuth 2.0 Authentication</a>
                    <a runat="server" class="panel-link" href="/Setup/WebserviceBehaviours" onclick="hideSetupPanel()">Webservice Behaviour</a>
                    <a runat="server" class="panel-link" href="/Setup/WebserviceLookups" onclick="hideSetupPanel()">Webservice Lookups</a>
                </div>
            </div>

            <!-- Column 2 -->
            <div class="menu-column">
                <div class="group">
                    <h3>WEB API</h3>
                    <a class="panel-link" href="/Setup/CustomPropertySetPage" onclick="hideSetupPanel()">Custom Property Sets</a>
                    <a class="panel-link" href="/Setup/HttpListenerEndpointPage" onclick="hideSetupPanel()">API Endpoint</a>
                    <a class="panel-link" href="/Setup/WebUsersPage" onclick="hideSetupPanel()">Web User</a>
                </div>
                <div class="group">
                    <h3>SETUP ITEMS</h3>
                    <a runat="server" class="panel-link" href="/Setup/DatabaseConnections" onclick="hideSetupPanel()">Database Connections</a>
                    <a runat="server" class="panel-link" href="/Setup/Smtp" onclick="hideSetupPanel()">SMTP Servers</a>
                    <a runat="server" class="panel-link" href="/Setup/Pop" onclick="hideSetupPanel()">POP3 Servers</a>
                    <a runat="server" class="panel-link" href="/Setup/EmailGroups" onclick="hideSetupPanel()">Email Groups</a>
                    <a runat="server" class="panel-link" href="/Setup/FTP" onclick="hideSetupPanel()">FTP Servers</a>
                    <a runat="server" class="panel-link" href="/Setup/SystemConnectors" onclick="hideSetupPanel()">System Connectors</a>
                </div>
            </div>

            <!-- Column 3 -->
            <div class="menu-column">
                <div class="group">
                    <h3>SCHEDULING</h3>
                    <a class="panel-link" href="#" onclick="hideSetupPanel()">File Events</a>
                    <a class="panel-link" href="#" onclick="hideSetupPanel()">Monitors</a>
                    <a runat="server" class="panel-link" href="/main-scheduler" onclick="hideSetupPanel()">Scheduling</a>
                </div>
                <div class="group">
                    <h3>SECURITY</h3>
                    <a runat="server" class="panel-link" href="/Setup/UserMaintenancePage" onclick="hideSetupPanel()">Users</a>
                </div>
                <div class="group">
                    <h3>HELP</h3>
                    <a class="panel-link" href="#" onclick="hideSetupPanel()">Versions</a>
                </div>
            </div>
        </div>
    </div>
</div>

<div class="panel-overlay" onclick="hideSetupPanel()"></div>

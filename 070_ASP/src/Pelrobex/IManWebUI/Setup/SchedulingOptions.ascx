<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SchedulingOptions.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.SchedulingOptions" %>
<div>
    <h3>
        Scheduling Options
    </h3>
    <div>
        <asp:UpdatePanel ID="SchedulingwOptionUpdatePanel" runat="server" UpdateMode="Conditional">
            <ContentTemplate>
                <p>
                    <span class="inputname">Pause Schedules</span>
                    <asp:CheckBox ID="PauseSchedulesChkBox" runat="server" AutoPostBack="true" Checked='<%# SchedulingOpts.PauseSchedules %>' OnCheckedChanged="PauseSchedulesChkBox_CheckedChanged" />
                </p>

            </ContentTemplate>
        </asp:UpdatePanel>
    </div>
</div>

<%@ Page Title="<%$ Resources:IManAdmin, PAGE_NAME_SCHEDULE %>" Language="C#" MasterPageFile="~/IntManAdmin.Master" AutoEventWireup="true" CodeBehind="SchedulePage.aspx.cs" Inherits="Pelrobex.IManWebUI.Schedule.SchedulePage" %>
<%@ MasterType VirtualPath="~/IntManAdmin.Master" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagPrefix="uc1" TagName="SaveCallBackControl" %>
<%@ Register Src="~/Schedule/JobViewer.ascx" TagPrefix="uc1" TagName="JobViewer" %>
<%@ Register Src="~/Schedule/JobScheduleSetup.ascx" TagPrefix="uc1" TagName="JobScheduleSetup" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <asp:UpdatePanel ID="SchedulesUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div class="contentsetup">
                <h3>Job Schedules</h3>
                <asp:DropDownList ID="JobDropDown" runat="server" AutoPostBack="true" CssClass="dropdown"
                    DataSource='<%# GetAllowedUserJobs() %>' DataTextField="Value" DataValueField="Key" />
                <asp:CheckBox ID="PauseSchedulesChkBox" runat="server" Text="Pause Schedules" AutoPostBack="true"
                    Checked='<%# PauseSchedules %>' Enabled='<%# HasSchedulesAssigned %>' OnCheckedChanged="PauseSchedulesChkBox_CheckedChanged" />
                <syncfusion:GridGroupingControl ID="JobSchedulesGrid" runat="server" EnableCallbacks="false" AutoFormat="VS 2008"
                    Width="650px" DataSourceCachingMode="ViewState" PostBackOnRowDblClick="true" ShowGroupDropArea="false"
                    OnBarButtonItemClicked="JobSchedulesGrid_BarButtonItemClicked" OnPreRender="JobSchedulesGrid_PreRender"
                    OnExceptionRaised="JobSchedulesGrid_ExceptionRaised" OnRecordDeleting="JobSchedulesGrid_RecordDeleting">
                    <TableDescriptor FormEditMode="Form" AllowNew="true">
                        <Columns>
                            <syncfusion:GridColumnDescriptor HeaderText="Description" MappingName="Description" Name="Description" />
                            <syncfusion:GridColumnDescriptor HeaderText="Frequency" MappingName="FrequencyName" Name="FrequencyName" />
                            <syncfusion:GridColumnDescriptor HeaderText="Start" MappingName="StartDate" Name="StartDate" />
                            <syncfusion:GridColumnDescriptor HeaderText="End" MappingName="EndDate" Name="EndDate" />
                            <syncfusion:GridColumnDescriptor HeaderText="Last Run" MappingName="LastRunDate" Name="LastRunDate" />
                        </Columns>
                        <FormModeTemplate>
                            <uc1:JobScheduleSetup ID="JobScheduleSetup" runat="server"
                                JobSchedule='<%# GetJobSchedule((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridFormEditCell)Container) %>' />
                            <asp:Label ID="ExceptionLabel" runat="server" CssClass="errorlabel" />
                        </FormModeTemplate>
                    </TableDescriptor>
                </syncfusion:GridGroupingControl>
            </div>
            <div id="Scheduler.Separator"></div>
            <uc1:JobViewer ID="JobViewer" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <uc1:SaveCallBackControl ID="ErrorSaveCallback" runat="server" ClientObjectID="errorReport" />
</asp:Content>

<%@ Page Title="<%$ Resources:IManAdmin, PAGE_NAME_DESIGN %>" Language="C#" MasterPageFile="~/IntManAdmin.Master" AutoEventWireup="true" CodeBehind="DesignPage.cs.cs" Inherits="Pelrobex.IManWebUI.DesignPage" %>
<%@ MasterType VirtualPath="~/IntManAdmin.Master" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagPrefix="uc1" TagName="SaveCallBackControl" %>
<%@ Register Src="~/Sidebar.ascx" TagPrefix="uc1" TagName="Sidebar" %>
<%@ Register Src="~/SetupPanel.ascx" TagPrefix="uc1" TagName="SetupPanel" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <uc1:Sidebar ID="Sidebar" runat="server" />
    <uc1:SetupPanel ID="SetupPanel" runat="server" />
    <asp:UpdatePanel ID="JobHeaderUpdatePanel" runat="server" UpdateMode="Conditional" OnPreRender="JobHeaderUpdatePanel_PreRender">
        <ContentTemplate>
            <div class="jobheader">
                <asp:TextBox ID="NewJobIdTextBox" runat="server" MaxLength="255" CssClass="textfield small" />
                <asp:Button ID="AddNewJobButton" runat="server" Text="New Job" OnClick="AddNewJobButton_Click" />
                <asp:DropDownList ID="JobIdDD" runat="server" CssClass="dropdown" />
                <asp:Button ID="EditJobButton" runat="server" Text="Edit" OnClick="EditJobButton_Click" />
                <iman:DeleteWithConfirmButton ID="RemoveJobButton" runat="server" Text="Delete" ConfirmationTitle="Delete Job"
                    ConfirmationMessage="Delete the selected job?" OKText="Delete" CancelText="Cancel" OnConfirm="RemoveJobButton_Click" />
                <asp:Button ID="UploadJobButton" runat="server" Text="Upload" CausesValidation="false" OnClientClick="return false;" />
            </div>
            <asp:Panel ID="JobOptionsPanel" runat="server" CssClass="joboptions">
                <table class="setuptable">
                    <tr>
                        <td>Description</td>
                        <td><asp:TextBox ID="DescriptionTextBox" runat="server" MaxLength="60" CssClass="textfield medium" /></td>
                    </tr>
                    <tr>
                        <td>Concurrent Instances</td>
                        <td><iman:NumericTextbox ID="ConcurrentInstancesNumTextBox" runat="server" CssClass="textfield verysmall" Decimals="0" Minimum="0" /></td>
                    </tr>
                    <tr>
                        <td>Comment</td>
                        <td><asp:TextBox ID="CommentTextBox" runat="server" TextMode="MultiLine" CssClass="textfield medium" /></td>
                    </tr>
                </table>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <uc1:SaveCallBackControl ID="JobSaveCallBack" runat="server" ClientObjectID="jobSaveCallBack" IsSaveDialog="true" CallbackToServer="true"
        ConfirmationTitle="Save Job" ConfirmationText="The job has changed. Save it first?" SaveButtonText="Save" CancelButtonText="Don't Save"
        OnSave="JobSaveCallBack_Confirm" OnCancel="JobSaveCallBack_Confirm" />
    <uc1:SaveCallBackControl ID="OpenAutoSaveCallBack" runat="server" ClientObjectID="openAutoSaveCallBack" IsSaveDialog="true" CallbackToServer="true"
        ConfirmationTitle="Open Job" ConfirmationText="An automatically saved version of this job exists. Open it?" SaveButtonText="Open Auto Saved" CancelButtonText="Open Saved" />
    <uc1:SaveCallBackControl ID="ConfirmDeleteCallBack" runat="server" ClientObjectID="confirmDeleteCallBack" />
    <asp:UpdatePanel ID="SaveButtonUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Button ID="SaveButtonP1" runat="server" Text="Save" OnClick="SaveButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="TransformDesignUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <div id="symCont" class="e-css" style="width: 200px; float: left;">
                <div id="symbolPalette" name="symbolPalette"></div>
            </div>
            <div id="diagCont" style="width: 1400px; float: left;">
                <div id="diag" name="diag"></div>
            </div>
            <asp:Button ID="SaveButtonP2" runat="server" Text="Save" OnClick="SaveButton_Click" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="AuditPageUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="ReportGroupPanel" runat="server" GroupingText="Audit Report Groups">
                <asp:TextBox ID="ReportGrpTextBox" runat="server" MaxLength="60" CssClass="textfield small" />
                <asp:Button ID="AddNewRptGrpButton" runat="server" Text="Add" OnClick="AddNewRptGrpButton_Click" />
                <asp:DropDownList ID="ReportGroupDropDown" runat="server" AutoPostBack="true" CssClass="dropdown"
                    DataSource='<%# ReportGroups() %>' DataTextField="Text" DataValueField="Value" OnSelectedIndexChanged="ReportGroupDropDown_SelectedIndexChanged" />
                <iman:DeleteWithConfirmButton ID="RemoveRptGrpButton" runat="server" Text="Remove" ConfirmationTitle="Remove Report Group"
                    ConfirmationMessage="Remove the selected report group?" OKText="Remove" CancelText="Cancel" OnConfirm="RemoveRptGrpButton_Click" />
                <asp:Panel ID="AuditReportGroup" runat="server">
                    E-mail Group
                    <asp:DropDownList ID="EmailGroupDropDown" runat="server" CssClass="dropdown" DataSource='<%# EmailGroups() %>' DataTextField="Text" DataValueField="Value" />
                    Subject
                    <asp:TextBox ID="EmailSubjectTextBox" runat="server" MaxLength="255" CssClass="textfield medium" />
                    Send Audit Report
                    <asp:DropDownList ID="SendAuditReportDropDown" runat="server" CssClass="dropdown">
                        <asp:ListItem Value="eSendAlways" Text="Always" />
                        <asp:ListItem Value="eSendWhenData" Text="When there is data" />
                        <asp:ListItem Value="eSendOnlyOnError" Text="Only on error" />
                        <asp:ListItem Value="eSendNever" Text="Never" />
                    </asp:DropDownList>
                </asp:Panel>
            </asp:Panel>
            <asp:Panel ID="AlertPanel" runat="server" GroupingText="Exception Alerts">
                <asp:DropDownList ID="AlertGroupDropDown" runat="server" CssClass="dropdown" DataSource='<%# ReportGroups() %>'
                    DataTextField="Text" DataValueField="Value" OnDataBound="AlertReportGroupDataBound" />
            </asp:Panel>
            <asp:Panel ID="DefaultBehaviourPanel" runat="server" GroupingText="Default Behaviour">
                <asp:CheckBox ID="ContinueNoDataChkBox" runat="server" Text="Continue when there is no data" Checked='<%# ContinueJobNoData %>' />
                Transform Error
                <asp:DropDownList ID="TfmErrorActionDropDown" runat="server" CssClass="dropdown" SelectedIndex='<%# JobTransformErrorIndex() %>'>
                    <asp:ListItem Value="eTransformErrorActionAbort" Text="Abort" />
                    <asp:ListItem Value="eTransformErrorActionRejectRecord" Text="Reject record" />
                    <asp:ListItem Value="eTransformErrorActionContinue" Text="Continue" />
                </asp:DropDownList>
                Transform Failure
                <asp:DropDownList ID="TfmFailActionDropDown" runat="server" CssClass="dropdown" SelectedIndex='<%# JobTransformFailure() %>'>
                    <asp:ListItem Value="eTransformFailureAbort" Text="Abort" />
                    <asp:ListItem Value="eTransformFailureContinue" Text="Continue" />
                </asp:DropDownList>
            </asp:Panel>
            <asp:Panel ID="DebugPanel" runat="server" GroupingText="Debug">
                <asp:CheckBox ID="WriteDebugDataChkBox" runat="server" Text="Write debug data" Checked='<%# WriteDebugData %>' />
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdatePanel ID="SecurityUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:DropDownList ID="PermissionDropDown" runat="server" AutoPostBack="true" CssClass="dropdown" OnSelectedIndexChanged="PermissionDropDown_SelectedIndexChanged">
                <asp:ListItem Value="eScheduleJob" Text="Schedule Job" />
                <asp:ListItem Value="eMaintainLookups" Text="Maintain Lookups" />
            </asp:DropDownList>
            <iman:DualList ID="JobSecurityDualList" runat="server" LeftDataSource='<%# GetUsers() %>' RightDataSource='<%# GetAuthenticatedUsers() %>' />
        </ContentTemplate>
    </asp:UpdatePanel>
    <uc1:SaveCallBackControl ID="ErrorSaveCallback" runat="server" ClientObjectID="errorReport" />
</asp:Content>

<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="JobScheduleSetup.ascx.cs" Inherits="Pelrobex.IManWebUI.Schedule.JobScheduleSetup" %>
<%@ Register TagPrefix="iman" Namespace="Pelrobex.IManWebUI.Controls" Assembly="Pelrobex.IManWebUI" %>
<%@ Register TagPrefix="syncfusion" Namespace="Syncfusion.Web.UI.WebControls.Shared" Assembly="Syncfusion.Shared.Web" %>
<%@ Register TagPrefix="ssbb" TagName="PasswordCtl" Src="~/PasswordCtl/PasswordField.ascx" %>
<table class="setuptable">
    <tr>
        <td>Description</td>
        <td><asp:TextBox ID="ScheduleDescTB" runat="server" MaxLength="60" CssClass="textfield medium" Text='<%# ScheduleDescription %>' /></td>
    </tr>
    <tr>
        <td>Frequency</td>
        <td><asp:DropDownList ID="FrequencyDD" runat="server" CssClass="dropdown" /></td>
    </tr>
    <tr>
        <td>Interval</td>
        <td>
            <iman:NumericTextbox ID="FirstNumTB" runat="server" CssClass="textfield verysmall" Decimals="0" Value='<%# FirstInterval %>' />
            <iman:NumericTextbox ID="SecondNumTB" runat="server" CssClass="textfield verysmall" Decimals="0" Value='<%# SecondInterval %>' />
        </td>
    </tr>
    <tr>
        <td>Start</td>
        <td><syncfusion:DropDownCalendarControl ID="StartDropDownCalendarControl" runat="server" Value='<%# StartDate %>' /></td>
    </tr>
    <tr>
        <td>End</td>
        <td><syncfusion:DropDownCalendarControl ID="EndDropDownCalendarControl" runat="server" Value='<%# EndDate %>' /></td>
    </tr>
    <tr>
        <td>Logon User</td>
        <td>
            <asp:TextBox ID="LogonUserTB" runat="server" MaxLength="255" CssClass="textfield small" Text='<%# LogonUser %>' />
            <asp:RegularExpressionValidator ID="LogonUserTBValidator" runat="server" ControlToValidate="LogonUserTB" Display="Dynamic"
                ValidationExpression="^[^\\]+\\[^\\]+$" ErrorMessage="Enter the user as DOMAIN\user." ToolTip="Enter the user as DOMAIN\user.">*</asp:RegularExpressionValidator>
        </td>
    </tr>
    <tr>
        <td>Password</td>
        <td>
            <ssbb:PasswordCtl ID="PasswordCtl" runat="server" FieldName="Password" Password='<%# Password %>'
                EntityType='<%# typeof(Pelrobex.Utils.Entities.JobSchedule).FullName %>' EntityId='<%# ScheduleId.ToString() %>' />
        </td>
    </tr>
</table>

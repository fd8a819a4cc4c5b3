<%@ Page MasterPageFile="~/Test/TestHarness.Master" Language="C#" AutoEventWireup="true"
    CodeBehind="DatePickerTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.DatePickerTest" %>

<asp:Content ID="SecondColumnMainContent" ContentPlaceHolderID="MainContentPlaceHolder"
    runat="server">

    <script type="text/javascript">
        jQuery(document).ready(function() {
            jQuery('#aspnetForm').validate({
                rules: {
                    ctl00_MainContentPlaceHolder_dpCtl_inputCtl: {
                        required: true,
                        dpDate: true
                    }
                },
                messages: {
                    validFormatDatepicker: 'Please enter a valid date (dd/mm/yyyy)'
                }
            });
        });

    </script>

    <p>
        <asp:Controls.DateTimePicker ID="dpCtl" runat="server" Value="2011-03-04"
            Format="dd/mm/yy" />
    </p>
    <div>
        <asp:Button ID="GetValueBtn" runat="server" Text="GetValue" OnClick="GetValue_Click" />
    </div>
    <div>
        <asp:Label ID="ValueLbl" runat="server"></asp:Label>
    </div>
    <div>
        <asp:PlaceHolder ID="DynUIPlaceholder" runat="server" />
    </div>
    <asp:Button ID="DynUIBtn" runat="server" Text="GetDynUiValue" OnClick="DynUIBtn_Click" />
    <p>
        <asp:Label ID="DynUIValue" runat="server"></asp:Label>
        <a onclick=" GetDynValue(); " href="#">Get DynUI Value</a> <a onclick=" SetDynValue(); "
                                                                    href="#">Set DynUI Value</a>
    </p>
</asp:Content>

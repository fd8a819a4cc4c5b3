<%@ Page Title="" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true" CodeBehind="TextBoxTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.TextBoxTest" ValidateRequestMode="Disabled" %>
<asp:Content ID="Content1" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">

        function GetDynValue() {
            alert(getTBControlValue(jQuery('.TextBoxCtl')));
        }

        function createTBItemEditElement() {
            var $div = jQuery('#outerdiv');
            $div.append(createTextBoxItemEditElement('new text value', null));
        }

        function getDynCtlValue() {
            var $div = jQuery('#outerdiv');
            alert(getTBControlValue($div));
        }

        function setDynCtlValue(val) {
            var $div = jQuery('#outerdiv');
            setTBControlValue($div, val);
        }

    </script>

    <div>
        <asp:PlaceHolder ID="DynUIPlaceholder" runat="server" />
    </div>
    <asp:Button ID="DynUIBtn" runat="server" Text="GetDynUiValue" OnClick="DynUIBtn_Click" />
    <p>
        <asp:Label ID="DynUIValue" runat="server" />
        <a onclick=" GetDynValue(); " href="#">Get DynUI Value</a>
    </p>
    <div id="outerdiv">
    </div>
    <a onclick=" createTBItemEditElement(); " href="#">Create TB</a><p>
                                                                  </p>
    <a onclick=" getDynCtlValue(); " href="#">Get Created TB Value</a>
    <br />
    <a onclick=" setDynCtlValue('another new val'); " href="#">Set Created TB Value</a>
</asp:Content>

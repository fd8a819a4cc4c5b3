<%@ Page Title="Text Editor Test Page" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="false"
    CodeBehind="CheckBoxTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.CheckBoxTest" ValidateRequest="false" %>

<asp:Content ID="MainContent" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">

        function GetDynValue() {
            alert(getCheckBoxValue(jQuery('.TextBoxCtl')));
        }

        function createCheckBoxElement() {
            var $div = jQuery('#outerdiv');
            $div.append(jqGridChkBoxInit(true, null));
        }

        function getDynCtlValue() {
            var $div = jQuery('#outerdiv');
            alert(getCheckBoxValue($div));
        }

        function setDynCtlValue(val) {
            var $div = jQuery('#outerdiv');
            setCheckBoxValue($div, val);
        }

    </script>

    <div>
        <asp:PlaceHolder ID="DynUIPlaceholder" runat="server"></asp:PlaceHolder>
    </div>
    <asp:Button ID="DynUIBtn" runat="server" Text="GetDynUiValue" OnClick="DynUIBtn_Click" />
    <p>
        <asp:Label ID="DynUIValue" runat="server" />
        <a onclick=" GetDynValue(); " href="#">Get DynUI Value</a>
    </p>
    <div id="outerdiv">
    </div>
    <a onclick=" createCheckBoxElement(); " href="#">Create TB</a><p>
                                                                </p>
    <a onclick=" getDynCtlValue(); " href="#">Get Created TB Value</a>
    <br />
    <a onclick=" setDynCtlValue(false); " href="#">Set Created TB Value</a>

</asp:Content>

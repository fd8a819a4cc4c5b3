<%@ Page Title="Text Editor Test Page" Language="C#" MasterPageFile="~/Test/TestHarness.Master" AutoEventWireup="true"
    CodeBehind="FlexBoxLookupTest.aspx.cs" Inherits="Pelrobex.IManWebUI.Test.FlexBoxLookupTest" ValidateRequest="false" %>

<asp:Content ID="MainContent" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">

    <script type="text/javascript">

        function createFBItemEditElement() {
            var $div = jQuery('#outerdiv');
            var info = { PageSize: 10, VisibleRows: 10, InitialValue: '', LookupID: 'YDIST', DataField: 'DISTID', TextField: 'TEXTDESC' };

            var elm = jQuery("<div/>", { id: 'fbItemdiv', 'class': 'fbItemClass', css: { top: '-10', left: '3' } });
            var hid = jQuery("<input/>", { id: 'fbItem_hidden', type: 'hidden' });
            $div.append(elm);
            elm.append(hid);
            createFlexbox(elm, info.PageSize, info.VisibleRows, info.InitialValue, info.LookupID, info.DataField, info.TextField, null, hid, true, false);
        };

        function getDynCtlValue() {
            var $div = jQuery('#outerdiv');
            alert(getFBControlValue($div));
        }

        function setDynCtlValue(val) {
            var $div = jQuery('#outerdiv');
            setFBControlValue($div, val);
        }

    </script>

    <div>
        UserId
        <asp:TextBox ID="UserId" runat="server"></asp:TextBox>
    </div>
    <div>
        <asp:Button ID="ReloadBtn" runat="server" Text="Reload" OnClick="ReloadBtn_Click" />
    </div>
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
    <a onclick=" createFBItemEditElement(); " href="#">Create FB</a><p>
                                                                  </p>
    <a onclick=" getDynCtlValue(); " href="#">Get Created FB Value</a>
    <br />
    <a onclick=" setDynCtlValue('BOK200'); " href="#">Set Created FB Value</a>

</asp:Content>

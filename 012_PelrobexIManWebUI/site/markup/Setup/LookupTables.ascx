<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="LookupTables.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.LookupTables" %>
<%@ Register TagPrefix="ssbb" TagName="ExceptionDisplayHandler" Src="~/Setup/ExceptionDisplayHandler.ascx" %>
<%@ Register TagPrefix="ssbb" TagName="LookupTableDynamicFldSetup" Src="~/Setup/LookupTableDynamicFldSetup.ascx" %>
<%@ Register TagPrefix="ssbb" TagName="LookupTableSecurity" Src="~/Setup/LookupTableSecurity.ascx" %>
<%@ Register TagPrefix="syncfusion" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" Assembly="Syncfusion.Grid.Grouping.Web" %>
<div>
    <h3>Lookup Tables</h3>
    <asp:UpdatePanel ID="GridUpdatePanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <asp:Panel ID="GridPanel" runat="server">
                <syncfusion:GridGroupingControl ID="LookupTablesGrid" runat="server" DataSourceID="LookupTablesDS" EnableCallbacks="false"
                    AutoFormat="VS 2008" Width="450px" DataSourceCachingMode="Disable" ShowGroupDropArea="false" PostBackOnRowDblClick="true"
                    OnCurrentRecordContextChange="LookupTablesGrid_CurrentRecordContextChange" OnRecordDeleting="LookupTablesGrid_RecordDeleting">
                    <TableDescriptor AllowNew="true" FormEditMode="EditOnEntry">
                        <VisibleColumns>
                            <syncfusion:GridVisibleColumnDescriptor Name="LOOKUPID" />
                            <syncfusion:GridVisibleColumnDescriptor Name="LOOKUPDESC" />
                        </VisibleColumns>
                        <Columns>
                            <syncfusion:GridColumnDescriptor Name="LOOKUPID" MappingName="LOOKUPID" HeaderText="Lookup Id" />
                            <syncfusion:GridColumnDescriptor Name="LOOKUPDESC" MappingName="LOOKUPDESC" HeaderText="Description" />
                        </Columns>
                        <TopLevelGroupOptions ShowCaption="false" CaptionText="" />
                    </TableDescriptor>
                </syncfusion:GridGroupingControl>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:Panel ID="LookupSetupPanel" runat="server" style="display: none">
        <div id="optionsTab" class="designTab">
            <asp:UpdatePanel ID="LookupTableSetupUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <div class="lookuptable">
                        <table class="setuptable">
                            <tr>
                                <td>Lookup Id</td>
                                <td>
                                    <asp:TextBox ID="LookupTablesIdTB" runat="server" CssClass="textfield small" Text='<%# GetLookupId() %>'></asp:TextBox>
                                    <asp:RequiredFieldValidator ID="TextFieldDelimiterFldValidator" runat="server" ErrorMessage="*"
                                        ControlToValidate="LookupTablesIdTB" ValidationGroup="RequiredCtls">*</asp:RequiredFieldValidator>
                                    <asp:RegularExpressionValidator ID="TransformIdTBValidator" runat="server" ErrorMessage="Lookup Ids can only contain alphanumeric characters."
                                        ValidationExpression="^[a-zA-Z0-9]+$" ControlToValidate="LookupTablesIdTB" ValidationGroup="RequiredCtls"></asp:RegularExpressionValidator>
                                </td>
                            </tr>
                            <tr>
                                <td>Description</td>
                                <td><asp:TextBox ID="DescriptionTB" runat="server" CssClass="textfield medium" Text='<%# GetFieldValue("LOOKUPDESC") %>'></asp:TextBox></td>
                            </tr>
                            <tr>
                                <td>Lookup Result Label</td>
                                <td><asp:TextBox ID="LookupResultLabelTB" runat="server" CssClass="textfield medium" Text='<%# GetFieldValue("LKUPVALDESC") %>'></asp:TextBox></td>
                            </tr>
                        </table>
                        <asp:UpdatePanel ID="ExceptionPanel" runat="server">
                            <ContentTemplate>
                                <asp:Label ID="ExceptionLabel" runat="server" Text=""></asp:Label>
                            </ContentTemplate>
                        </asp:UpdatePanel>
                        <ssbb:LookupTableDynamicFldSetup ID="DynamicFieldSetup" runat="server" LookupId='<%# GetLookupId() %>' BindableRecord='<%# GetCurrentRecord() %>' />
                        <div class="lookupgroupbottombtn">
                            <p><asp:Button ID="SaveLookupButton" runat="server" CssClass="button lookupsave" ValidationGroup="RequiredCtls" Text="Save" OnClick="SaveLookupButton_Click" /></p>
                            <p><asp:Button ID="CancelLookupButton" runat="server" CssClass="button lookupclose" Text="Cancel" OnClick="CancelLookupButton_Click" /></p>
                        </div>
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
        <div id="securityTab" class="designTab">
            <div class="lookuptable">
                <ssbb:LookupTableSecurity ID="LookupSecurity" runat="server" LookupId='<%# GetLookupId() %>' />
            </div>
        </div>
    </asp:Panel>
</div>
<asp:SqlDataSource ID="LookupTablesDS" runat="server"
    DeleteCommand="DELETE FROM [LOOKUPTABLES] WHERE [LOOKUPID] = @LOOKUPID"
    InsertCommand="INSERT INTO [LOOKUPTABLES] ([LOOKUPID], [LOOKUPDESC], [FLD01], [FLD01NAME], [FLD01DEF], [FLD01TYP], [FLD02], [FLD02NAME], [FLD02DEF], [FLD02TYP], [FLD03], [FLD03NAME], [FLD03DEF], [FLD03TYP], [FLD04], [FLD04NAME], [FLD04DEF], [FLD04TYP], [FLD05], [FLD05NAME], [FLD05DEF], [FLD05TYP], [FLD06], [FLD06NAME], [FLD06DEF], [FLD06TYP], [FLD07], [FLD07NAME], [FLD07DEF], [FLD07TYP], [FLD08], [FLD08NAME], [FLD08DEF], [FLD08TYP], [FLD09], [FLD09NAME], [FLD09DEF], [FLD09TYP], [FLD10], [FLD10NAME], [FLD10DEF], [FLD10TYP], [FLD11], [FLD11NAME], [FLD11DEF], [FLD11TYP], [FLD12], [FLD12NAME], [FLD12DEF], [FLD12TYP], [FLD13], [FLD13NAME], [FLD13DEF], [FLD13TYP], [FLD14], [FLD14NAME], [FLD14DEF], [FLD14TYP], [FLD15], [FLD15NAME], [FLD15DEF], [FLD15TYP], [FLD16], [FLD16NAME], [FLD16DEF], [FLD16TYP], [FLD17], [FLD17NAME], [FLD17DEF], [FLD17TYP], [FLD18], [FLD18NAME], [FLD18DEF], [FLD18TYP], [FLD19], [FLD19NAME], [FLD19DEF], [FLD19TYP], [FLD20], [FLD20NAME], [FLD20DEF], [FLD20TYP], [LKUPVALDESC], [SHOWKEY]) VALUES (@LOOKUPID, @LOOKUPDESC, @FLD01, @FLD01NAME, @FLD01DEF, @FLD01TYP, @FLD02, @FLD02NAME, @FLD02DEF, @FLD02TYP, @FLD03, @FLD03NAME, @FLD03DEF, @FLD03TYP, @FLD04, @FLD04NAME, @FLD04DEF, @FLD04TYP, @FLD05, @FLD05NAME, @FLD05DEF, @FLD05TYP, @FLD06, @FLD06NAME, @FLD06DEF, @FLD06TYP, @FLD07, @FLD07NAME, @FLD07DEF, @FLD07TYP, @FLD08, @FLD08NAME, @FLD08DEF, @FLD08TYP, @FLD09, @FLD09NAME, @FLD09DEF, @FLD09TYP, @FLD10, @FLD10NAME, @FLD10DEF, @FLD10TYP, @FLD11, @FLD11NAME, @FLD11DEF, @FLD11TYP, @FLD12, @FLD12NAME, @FLD12DEF, @FLD12TYP, @FLD13, @FLD13NAME, @FLD13DEF, @FLD13TYP, @FLD14, @FLD14NAME, @FLD14DEF, @FLD14TYP, @FLD15, @FLD15NAME, @FLD15DEF, @FLD15TYP, @FLD16, @FLD16NAME, @FLD16DEF, @FLD16TYP, @FLD17, @FLD17NAME, @FLD17DEF, @FLD17TYP, @FLD18, @FLD18NAME, @FLD18DEF, @FLD18TYP, @FLD19, @FLD19NAME, @FLD19DEF, @FLD19TYP, @FLD20, @FLD20NAME, @FLD20DEF, @FLD20TYP, @LKUPVALDESC, @SHOWKEY)"
    SelectCommand="SELECT [LOOKUPID], [LOOKUPDESC], [FLD01], [FLD01NAME], [FLD01DEF], [FLD01TYP], [FLD02], [FLD02NAME], [FLD02DEF], [FLD02TYP], [FLD03], [FLD03NAME], [FLD03DEF], [FLD03TYP], [FLD04], [FLD04NAME], [FLD04DEF], [FLD04TYP], [FLD05], [FLD05NAME], [FLD05DEF], [FLD05TYP], [FLD06], [FLD06NAME], [FLD06DEF], [FLD06TYP], [FLD07], [FLD07NAME], [FLD07DEF], [FLD07TYP], [FLD08], [FLD08NAME], [FLD08DEF], [FLD08TYP], [FLD09], [FLD09NAME], [FLD09DEF], [FLD09TYP], [FLD10], [FLD10NAME], [FLD10DEF], [FLD10TYP], [FLD11], [FLD11NAME], [FLD11DEF], [FLD11TYP], [FLD12], [FLD12NAME], [FLD12DEF], [FLD12TYP], [FLD13], [FLD13NAME], [FLD13DEF], [FLD13TYP], [FLD14], [FLD14NAME], [FLD14DEF], [FLD14TYP], [FLD15], [FLD15NAME], [FLD15DEF], [FLD15TYP], [FLD16], [FLD16NAME], [FLD16DEF], [FLD16TYP], [FLD17], [FLD17NAME], [FLD17DEF], [FLD17TYP], [FLD18], [FLD18NAME], [FLD18DEF], [FLD18TYP], [FLD19], [FLD19NAME], [FLD19DEF], [FLD19TYP], [FLD20], [FLD20NAME], [FLD20DEF], [FLD20TYP], [LKUPVALDESC], [SHOWKEY] FROM [LOOKUPTABLES]"
    UpdateCommand="UPDATE [LOOKUPTABLES] SET [LOOKUPDESC] = @LOOKUPDESC, [FLD01] = @FLD01, [FLD01NAME] = @FLD01NAME, [FLD01DEF] = @FLD01DEF, [FLD01TYP] = @FLD01TYP, [FLD02] = @FLD02, [FLD02NAME] = @FLD02NAME, [FLD02DEF] = @FLD02DEF, [FLD02TYP] = @FLD02TYP, [FLD03] = @FLD03, [FLD03NAME] = @FLD03NAME, [FLD03DEF] = @FLD03DEF, [FLD03TYP] = @FLD03TYP, [FLD04] = @FLD04, [FLD04NAME] = @FLD04NAME, [FLD04DEF] = @FLD04DEF, [FLD04TYP] = @FLD04TYP, [FLD05] = @FLD05, [FLD05NAME] = @FLD05NAME, [FLD05DEF] = @FLD05DEF, [FLD05TYP] = @FLD05TYP, [FLD06] = @FLD06, [FLD06NAME] = @FLD06NAME, [FLD06DEF] = @FLD06DEF, [FLD06TYP] = @FLD06TYP, [FLD07] = @FLD07, [FLD07NAME] = @FLD07NAME, [FLD07DEF] = @FLD07DEF, [FLD07TYP] = @FLD07TYP, [FLD08] = @FLD08, [FLD08NAME] = @FLD08NAME, [FLD08DEF] = @FLD08DEF, [FLD08TYP] = @FLD08TYP, [FLD09] = @FLD09, [FLD09NAME] = @FLD09NAME, [FLD09DEF] = @FLD09DEF, [FLD09TYP] = @FLD09TYP, [FLD10] = @FLD10, [FLD10NAME] = @FLD10NAME, [FLD10DEF] = @FLD10DEF, [FLD10TYP] = @FLD10TYP, [FLD11] = @FLD11, [FLD11NAME] = @FLD11NAME, [FLD11DEF] = @FLD11DEF, [FLD11TYP] = @FLD11TYP, [FLD12] = @FLD12, [FLD12NAME] = @FLD12NAME, [FLD12DEF] = @FLD12DEF, [FLD12TYP] = @FLD12TYP, [FLD13] = @FLD13, [FLD13NAME] = @FLD13NAME, [FLD13DEF] = @FLD13DEF, [FLD13TYP] = @FLD13TYP, [FLD14] = @FLD14, [FLD14NAME] = @FLD14NAME, [FLD14DEF] = @FLD14DEF, [FLD14TYP] = @FLD14TYP, [FLD15] = @FLD15, [FLD15NAME] = @FLD15NAME, [FLD15DEF] = @FLD15DEF, [FLD15TYP] = @FLD15TYP, [FLD16] = @FLD16, [FLD16NAME] = @FLD16NAME, [FLD16DEF] = @FLD16DEF, [FLD16TYP] = @FLD16TYP, [FLD17] = @FLD17, [FLD17NAME] = @FLD17NAME, [FLD17DEF] = @FLD17DEF, [FLD17TYP] = @FLD17TYP, [FLD18] = @FLD18, [FLD18NAME] = @FLD18NAME, [FLD18DEF] = @FLD18DEF, [FLD18TYP] = @FLD18TYP, [FLD19] = @FLD19, [FLD19NAME] = @FLD19NAME, [FLD19DEF] = @FLD19DEF, [FLD19TYP] = @FLD19TYP, [FLD20] = @FLD20, [FLD20NAME] = @FLD20NAME, [FLD20DEF] = @FLD20DEF, [FLD20TYP] = @FLD20TYP, [LKUPVALDESC] = @LKUPVALDESC, [SHOWKEY] = @SHOWKEY WHERE [LOOKUPID] = @LOOKUPID" />
<asp:SqlDataSource ID="LookupValuesDS" runat="server"
    DeleteCommand="DELETE FROM [LOOKUP] WHERE [LOOKUPID] = @LOOKUPID"
    InsertCommand="INSERT INTO [LOOKUP] ([LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [LKUPVALDESC], [SHOWKEY]) VALUES (@LOOKUPID, @LKUPKEY, @LKUPRESULT, @LKUPDESC, @LKUPVALDESC, @SHOWKEY)"
    SelectCommand="SELECT [LOOKUPID], [LKUPKEY], [LKUPRESULT], [LKUPDESC], [LKUPVALDESC], [SHOWKEY] FROM [LOOKUPTABLES]"
    UpdateCommand="UPDATE [LOOKUPTABLES] SET [LKUPKEY] = @LKUPKEY, [LKUPRESULT] = @LKUPRESULT, [LKUPDESC] = @LKUPDESC, [LKUPVALDESC] = @LKUPVALDESC, [SHOWKEY] = @SHOWKEY WHERE [LOOKUPID] = @LOOKUPID" />
<div>
    <ssbb:ExceptionDisplayHandler ID="ExceptionDisplayHandler" runat="server"></ssbb:ExceptionDisplayHandler>
</div>

<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.Setup.CommonFunctions" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Src="~/Setup/ExceptionDisplayHandler.ascx" TagName="ExceptionDisplayHandler" TagPrefix="uc1" %>
<%@ Import Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>

<div>
    <h3>
        Common Functions
    </h3>
    <asp:UpdatePanel ID="GridPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <syncfusion:GridGroupingControl ID="CommonFunctionsGrid" runat="server" EnableCallbacks="False"
                Width="450px" DataSourceCachingMode="None" AutoFormat="VS 2008" ShowGroupDropArea="False"
                PostBackOnRowDblClick="True"
                OnDataSourceControlRowUpdating="CommonFunctionsGrid_DataSourceControlRowUpdating"
                OnDataSourceControlRowAdding="CommonFunctionsGrid_DataSourceControlRowAdding"
                OnExceptionRaised="CommonFunctionsGrid_ExceptionRaised">
                <TableDescriptor AllowNew="True" AllowEdit="True" FormEditMode="InlineTemplate"
                    OnCurrentRecordContextChange="Table_CurrentRecordContextChange"
                    OnRecordDeleting="Table_RecordDeleting">
                    <FormModeTemplate>
                        <div>
                            <asp:HiddenField ID="HashCodeHiddenFld" runat="server"
                                Value='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("hashcode", Container) : GenerateNewFunctionHash() %>' />
                            <asp:TextBox ID="ScriptTextBox" runat="server" TextMode="MultiLine" Width="550px"
                                CssClass="ScriptBox textfield verylarge" Height="300px"
                                Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("FunctionBody", Container) : "" %>'></asp:TextBox>
                            <asp:UpdatePanel ID="ExceptionPanel" runat="server" UpdateMode="Always">
                                <ContentTemplate>
                                    <asp:Label ID="ExceptionLabel" runat="server" Text="" ForeColor="Red"></asp:Label>
                                </ContentTemplate>
                            </asp:UpdatePanel>
                        </div>
                    </FormModeTemplate>
                    <TopLevelGroupOptions CaptionText="" ShowCaption="False" />
                    <Columns>
                        <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode"></syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor Name="FunctionName" MappingName="FunctionName" HeaderText="Function Name" Width="300"></syncfusion:GridColumnDescriptor>
                        <syncfusion:GridColumnDescriptor Name="FunctionBody" MappingName="FunctionBody" HeaderText="Function Body"></syncfusion:GridColumnDescriptor>
                    </Columns>
                    <VisibleColumns>
                        <syncfusion:GridVisibleColumnDescriptor Name="FunctionName" />
                    </VisibleColumns>
                    <EditFormSettings FormEditMode="InlineTemplate" />
                </TableDescriptor>
                <ButtonBars>
                    <syncfusion:NavigatorBar ButtonBackColor="Control">
                        <BarItems>
                            <syncfusion:ButtonBarItem ButtonBarItemType="First" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Last" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="AddNew" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Edit" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Delete" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Save" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Cancel" />
                        </BarItems>
                    </syncfusion:NavigatorBar>
                </ButtonBars>
            </syncfusion:GridGroupingControl>
        </ContentTemplate>
    </asp:UpdatePanel>
</div>
<div>
    <uc1:ExceptionDisplayHandler ID="ExceptionDisplayHandler" runat="server" />
</div>

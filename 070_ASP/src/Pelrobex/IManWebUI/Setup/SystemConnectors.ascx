<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SystemConnectors.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.SystemConnectors" %>
<%@ Import Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register TagPrefix="uc" TagName="SystemConnectionSelector" Src="~/SystemConnectionSelector.ascx" %>
<%@ Register TagPrefix="uc" TagName="PasswordField" Src="~/PasswordCtl/PasswordField.ascx" %>
<%@ Register TagPrefix="uc" TagName="ExceptionDisplayHandler" Src="~/Setup/ExceptionDisplayHandler.ascx" %>

<div>
    <h3>System Connectors
    </h3>
    <asp:UpdatePanel ID="GridPanel" runat="server" UpdateMode="Conditional">
        <ContentTemplate>
            <syncfusion:GridGroupingControl ID="SystemConnectorsGrid" runat="server" EnableCallbacks="False"
                AutoFormat="VS 2008" ShowGroupDropArea="False" DataSourceCachingMode="ViewState" PostBackOnRowDblClick="True"
                OnBarButtonItemClicked="SystemConnectorsGrid_BarButtonItemClicked" OnPreRender="SystemConnectorsGrid_PreRender"
                OnExceptionRaised="SystemConnectorsGrid_ExceptionRaised" OnRecordDeleting="SystemConnectorsGrid_RecordDeleting">
                <TableDescriptor AllowNew="True" AllowEdit="True" AllowRemove="True"
                    TopLevelGroupOptions-CaptionText="" TopLevelGroupOptions-ShowCaption="False"
                    OnCurrentRecordContextChange="Table_CurrentRecordContextChange">
                    <FormModeTemplate>
                        <div>
                            <table class="setuptable">
                                <tr>
                                    <th scope="col" class="fields"></th>
                                    <th scope="row" class="values"></th>
                                </tr>
                                <tr>
                                    <td>System ID:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="SystemsIdTB" runat="server" CssClass="textfield large SystemsIdTB" MaxLength="12"
                                            Enabled='<%# !(Container.CurrentRecord is GridRecord) %>'
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("Id", Container) : string.Empty %>'></asp:TextBox>
                                        <asp:RequiredFieldValidator ID="SystemsIdTBValidator" runat="server" EnableClientScript="true"
                                            SetFocusOnError="true" ControlToValidate="SystemsIdTB" Text="*" CssClass="SystemsIdTBValidator"></asp:RequiredFieldValidator>
                                    </td>
                                </tr>
                                <uc:SystemConnectionSelector ID="SystemConnectionSelector" runat="server" TableFormatting="true"
                                    SelectedAssembly='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("CustomAssembly", Container) : string.Empty %>'
                                    SelectedVersion='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("ConnectorVersion", Container) : string.Empty %>' />
                                <tr>
                                    <td>Description:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="DescriptionTB" runat="server" MaxLength="60" CssClass="textfield large"
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("Descrption", Container) : string.Empty %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Connection String:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="ConnectionStrTB" runat="server" MaxLength="1000" CssClass="textfield large"
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetEncryptedValue("ConnectionString", Container) : string.Empty %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Username:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="UserNameTB" runat="server" MaxLength="60" CssClass="textfield large"
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("UserId", Container) : string.Empty %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td>Password:
                                    </td>
                                    <td>
                                        <uc:PasswordField ID="PasswordCtl" runat="server" FieldName="Password"
                                            Password='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("Password", Container) : string.Empty %>'
                                            EntityType='<%# typeof(Pelrobex.Utils.Entities.SystemConnector).FullName %>'
                                            EntityId='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("Id", Container) : string.Empty %>' />
                                    </td>
                                </tr>
                                <tr>
                                    <td>Company Id:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="CompanyIdTB" runat="server" MaxLength="60" CssClass="textfield large"
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("CompanyId", Container) : string.Empty %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr class="authorise-id" >
                                    <td>Authorisation Id:
                                    </td>
                                    <td>
                                        <asp:TextBox ID="AuthIdTB" runat="server" MaxLength="60" CssClass="textfield large authoriseId"
                                            Text='<%# Container.CurrentRecord is GridRecord ? GetFieldValue("AuthorisationId", Container) : string.Empty %>'></asp:TextBox>
                                    </td>
                                </tr>
                                <tr>
                                    <td colspan="2" style="padding-top: 10px; padding-bottom: 10px;">
                                        <asp:Button ID="AuthoriseBtn" runat="server" Text="Authorise" CssClass="button authorise authoriseButton"
                                            Width="100px" OnClick="AuthoriseBtn_Click" />
                                    </td>
                                </tr>
                            </table>
                            <asp:UpdatePanel ID="ExceptionPanel" runat="server" UpdateMode="Always">
                                <ContentTemplate>
                                    <asp:Label ID="ExceptionLabel" runat="server" Text="" ForeColor="Red"></asp:Label>
                                </ContentTemplate>
                            </asp:UpdatePanel>
                        </div>
                    </FormModeTemplate>
                    <Columns>
                        <syncfusion:GridColumnDescriptor Name="Id" MappingName="Id" HeaderText="ID" />
                        <syncfusion:GridColumnDescriptor Name="ConnectorType" MappingName="ConnectorType" HeaderText="ConnectorType" />
                        <syncfusion:GridColumnDescriptor MappingName="ConnectorTypeName" HeaderText="Connector Type" />
                        <syncfusion:GridColumnDescriptor Name="Descrption" MappingName="Descrption" HeaderText="Description" />
                        <syncfusion:GridColumnDescriptor Name="UserId" MappingName="UserId" HeaderText="Username" />
                        <syncfusion:GridColumnDescriptor Name="CompanyId" MappingName="CompanyId" HeaderText="Organisation ID" />
                    </Columns>
                    <VisibleColumns>
                        <syncfusion:GridVisibleColumnDescriptor Name="Id" />
                        <syncfusion:GridVisibleColumnDescriptor Name="Descrption" />
                        <syncfusion:GridVisibleColumnDescriptor Name="ConnectorTypeName" />
                        <syncfusion:GridVisibleColumnDescriptor Name="UserId" />
                        <syncfusion:GridVisibleColumnDescriptor Name="CompanyId" />
                    </VisibleColumns>
                    <EditFormSettings FormEditMode="InlineForm" />
                </TableDescriptor>
                <ButtonBars>
                    <syncfusion:NavigatorBar ButtonBackColor="Control">
                        <BarItems>
                            <syncfusion:ButtonBarItem ButtonBarItemType="First" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Last" />
                            <syncfusion:ButtonBarItem ButtonBarItemType="Append" />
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
    <uc:ExceptionDisplayHandler ID="ExceptionDisplayHandler" runat="server" />
</div>

<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.XMLReader" %>
<%@ Import Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Src="~/TransformIdControl.ascx" TagName="TransformIdControl" TagPrefix="uc" %>
<%@ Register Src="~/DescriptionControl.ascx" TagName="DescriptionControl" TagPrefix="uc" %>
<%@ Register Src="~/TransformPriority.ascx" TagName="TransformPriority" TagPrefix="uc" %>
<%@ Register Src="~/IOControllerCoordinator.ascx" TagName="IOControllerCoordinator" TagPrefix="uc" %>
<%@ Register Src="~/XmlNamespaceDeclarer.ascx" TagName="XmlNamespaceDeclarer" TagPrefix="uc" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagName="SaveCallBackControl" TagPrefix="uc" %>
<%@ Register Src="~/AuditControl.ascx" TagName="AuditControl" TagPrefix="uc" %>
<%@ Register Src="~/PreviewGrid/PreviewGridControl.ascx" TagName="PreviewGridControl" TagPrefix="uc" %>
<iman:TranformModelSignalerCtl ID="TranformModelSignaler" runat="server"
    TransformHash='<%# GetTransformDef().HashCode %>'
    UpdatePanelUniqueId='<%# FieldMappingGridUpdatePanel.UniqueID %>'
    FieldMappingGridUniqueId='<%# FieldMappingGrid.UniqueID %>' />

<div id="formlayout">
    <div class="content">
        <div id="tabElement" style="overflow: hidden;"></div>
        <div id="setupTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc:TransformIdControl ID="TransformIdControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:DescriptionControl ID="DescriptionControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:TransformPriority ID="TransformPriorityControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:IOControllerCoordinator ID="IOControllerCoordinator" runat="server" />
                    <uc:XmlNamespaceDeclarer ID="XmlNamespaceDeclarer" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="ButtonP1UpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button ID="Button2" runat="server" CssClass="button refresh" Width="90px" Text="Refresh" ValidationGroup="RequiredReadCtls" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button ID="Button1" runat="server" CssClass="button save" Text="Save" OnClick="SaveChangesButton_Click" />

                                <asp:Button ID="CloseChangesButton" runat="server" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
            <uc:SaveCallBackControl ID="DestructiveChangesSaveCallBack" runat="server" ConfirmationTitle="Changes Detected" IsSaveDialog="true" OnSave="DestructiveChangesSaveCallBack_Confirm" OnCancel="DestructiveChangesSaveCallBack_Confirm" />
        </div>
        <div id="fieldMappingTab" style="display: none" class="designTab">
            <asp:UpdatePanel ID="TransactionSetupUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel ID="TransactionSetupPanel" runat="server">
                        <div class="contentOuter">
                            <div class="inputarea">

                                <p>
                                    <span class="inputname">XML Entry Point</span>
                                    <asp:TextBox ID="XMLInitPathTextBox" runat="server" CssClass="textfield large" />
                                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server"
                                        ErrorMessage="Transaction Ids can only contain alphanumeric characters."
                                        ValidationExpression="^[a-zA-Z0-9]+$" SetFocusOnError="true"
                                        ControlToValidate="NewTranIDTextBox" Display="Dynamic" ValidationGroup="AllControls" />
                                </p>
                                <p style="display: none">
                                    <span class="inputname">Detect Transactions</span>
                                    <asp:CheckBox ID="GenerateRecordDefinitionsCB" runat="server" />
                                </p>
                                <p>
                                    <span class="inputname">New Transaction Id</span>
                                    <asp:TextBox ID="NewTranIDTextBox" runat="server" CssClass="textfield small noblock" />
                                    <asp:RegularExpressionValidator ID="TranIdRegExValidator" runat="server"
                                        ErrorMessage="Transaction Ids can only contain alphanumeric characters."
                                        ValidationExpression="^[a-zA-Z0-9]+$" SetFocusOnError="true"
                                        ControlToValidate="NewTranIDTextBox" Display="Dynamic" ValidationGroup="AllControls" />
                                    <asp:Button ID="AddNewTranButton" runat="server" Text=">" CssClass="button buttonsmall" OnClick="AddNewTranButton_Click" />
                                    <asp:DropDownList ID="TransactionIdDropDown" runat="server" AutoPostBack="true"
                                        DataTextField="text" DataValueField="value"
                                        DataSource='<%# TransactionIdentifiers() %>'
                                        OnSelectedIndexChanged="TransactionIdDropDown_SelectedIndexChanged" />
                                </p>
                                <p>
                                    <span class="inputname">Parent Id</span>
                                    <asp:DropDownList ID="ParentTransactionIdDropDown" runat="server" DataSource='<%# ParentTransactionIdentifiers() %>' />
                                    <span class="formhelp">Select the corresponding parent transaction id.</span>
                                </p>
                                <p>
                                    <asp:Button ID="EditRecordButton" runat="server" ToolTip="Edit" CssClass="button edit" OnClick="EditRecordButton_Click" />
                                    <iman:DeleteWithConfirmButton ID="DeleteButton" runat="server"
                                        ConfirmationMessage="Are you sure you wish to delete this record?"
                                        ConfirmationTitle="Delete" OKText="OK" CancelText="Cancel"
                                        UpdatePanelID="TransactionSetupUpdatePanel" OnConfirm="DeleteRecordsSaveCallBack_Confirm" />
                                </p>
                                <p>
                                    <span class="formhelp">Setup heirarchy by first specifying the transaction to make the
                                    heirarchy from. Add child transactions to the heirarchy, and associate them it with
                                    its parent transaction Id. Press the Edit button to display the fields to associate
                                    with the transaction and to specify the keys.</span>
                                </p>

                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonP2UpdatePanel" runat="server" UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <div class="leftbuttongrp">
                                            <asp:Button ID="RefreshPreviewButton" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                                        </div>
                                        <div class="middlerightgrp">
                                            <asp:Button ID="Button3" runat="server" CssClass="button save" Text="Save" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                            <asp:Button ID="Button4" runat="server" CssClass="button close" Text="Close" />
                                        </div>
                                    </ContentTemplate>
                                </asp:UpdatePanel>
                            </div>
                        </div>
                    </asp:Panel>
                </ContentTemplate>
                <Triggers>
                    <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                </Triggers>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel ID="FieldMappingPanel" runat="server" Visible="false">
                        <div class="contentOuter">
                            <div class="inputarea">
                                <p>
                                    <span class="inputname">Transaction XPath</span>
                                    <asp:TextBox ID="RecordXPathTextBox" runat="server" CssClass="textfield large" />
                                    <span class="formhelp">Enter the relative Xpath of the transaction type.</span>
                                </p>
                                <asp:Panel ID="ControllerPathPanel" runat="server" Visible='<%# SteppableIOController %>'>
                                    <p>
                                        <span class="inputname">Url For Steppable Reader</span>
                                        <asp:TextBox ID="SteppableControllerPathTB" runat="server" CssClass="textfield large" />
                                    </p>
                                </asp:Panel>
                                <div class="fieldMappingGrid">
                                    <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server"
                                        BorderCollapse="1" DragSelectionBackColor="Yellow" AutoFormat="VS 2008"
                                        DataMember="DefaultView" DataSourceCachingMode="0" ShowGroupDropArea="false"
                                        EnableCallbacks="false" PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="true"
                                        OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                        OnPreRender="FieldMappingGrid_PreRender"
                                        OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating"
                                        OnDataSourceControlRowAdding="FieldMappingGrid_DataSourceControlRowAdding">
                                        <TableDescriptor AllowNew="true" AllowEdit="true" AllowRemove="true" FormEditMode="2"
                                            OnCurrentRecordContextChange="Table_CurrentRecordContextChange">
                                            <FormModeTemplate>
                                                <div class="contentfld">
                                                    <asp:HiddenField ID="HashCodeHiddenFld" runat="server" Value='<%# Container.CurrentRecord is GridRecord ? GetFieldText("hashcode", Container) : GenerateNewFldHash() %>' />
                                                    <span class="inputname">Field Name</span>
                                                    <asp:TextBox runat="server" CssClass="textfield small" ID="NameTB" Text='<%# GetFieldText("name", Container) %>' Enabled='<%# !(Container.CurrentRecord is GridRecord) %>' />
                                                    <asp:Label ID="NameFieldExceptionLabel" runat="server" ForeColor="Red" />
                                                    <span class="inputname">FieldType</span>
                                                    <asp:DropDownList ID="FieldTypeDropDown" runat="server" DataValueField="Value" Enabled="true"
                                                        DataSource='<%# GetFieldTypeList() %>'
                                                        SelectedIndex='<%# Container.CurrentRecord is GridRecord ? GetTypeDropDownValue("type", Container) : 3 %>' />
                                                    <span class="inputname">Is Relative XPath</span>
                                                    <asp:CheckBox ID="RelativeXPathChkBox" runat="server" Checked='<%# Container.CurrentRecord is GridRecord ? GetBoolFieldValue("isrelative", Container) : true %>' />
                                                    <span class="inputname">XPath</span>
                                                    <asp:TextBox ID="XPathTB" runat="server" CssClass="textfield large" Enabled="true" Text='<%# GetFieldText("xpath", Container) %>' />
                                                </div>
                                            </FormModeTemplate>
                                            <VisibleColumns>
                                                <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="isrelative" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="xpath" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                            </VisibleColumns>
                                            <Columns>
                                                <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="Field Name" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="isrelative" MappingName="isrelative" HeaderText="Relative" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="xpath" MappingName="xpath" HeaderText="XPath" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                            </Columns>
                                        </TableDescriptor>
                                        <ButtonBars>
                                            <syncfusion:PagerBar ButtonBackColor="Control">
                                                <BarItems>
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="10" />
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="14" />
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="15" />
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="7" />
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="16" Text="" Tooltip="Delete Field" />
                                                </BarItems>
                                            </syncfusion:PagerBar>
                                        </ButtonBars>
                                    </syncfusion:GridGroupingControl>
                                </div>
                                <uc:SaveCallBackControl ID="DeleteFieldCallBack" runat="server"
                                    ConfirmationText="Are you sure you want to delete this field?"
                                    ConfirmationTitle="Delete" SaveButtonText="Delete" IsSaveDialog="true"
                                    OnSave="DeleteFieldCallBack_Save" />
                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonP2FieldGridUpdatePanel" runat="server" UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <div class="leftbuttongrp">
                                            &nbsp;
                                        </div>
                                        <div class="middlerightgrp">
                                            <asp:Button ID="SaveRecordButton" runat="server" Text="Save" ValidationGroup="RequiredFields" CssClass="button save" OnClick="SaveRecordButton_Click" />
                                            <asp:Button ID="CancelRecordButton" runat="server" Text="Cancel" CssClass="button cancel" OnClick="CancelRecordButton_Click" />
                                        </div>
                                    </ContentTemplate>
                                </asp:UpdatePanel>
                            </div>
                        </div>
                    </asp:Panel>
                </ContentTemplate>
                <Triggers>
                    <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                    <asp:AsyncPostBackTrigger ControlID="TransactionIdDropDown" />
                </Triggers>
            </asp:UpdatePanel>
        </div>
        <div id="auditTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc:AuditControl ID="AuditControl" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="FldMapButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button ID="AuditRefreshBtn" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button ID="AuditSaveBtn" runat="server" CssClass="button save" Text="Apply" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                <asp:Button ID="AuditCloseBtn" runat="server" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
        </div>
    </div>
    <div class="content">
        <uc:PreviewGridControl ID="PreviewGridControl" runat="server" />
    </div>
</div>
<div>
    <uc:SaveCallBackControl ID="ErrorReport" runat="server" ClientObjectID="errorReport" />
</div>

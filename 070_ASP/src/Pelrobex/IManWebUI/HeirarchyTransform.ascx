<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="HeirarchyTransform.ascx.cs" Inherits="Pelrobex.IManWebUI.HeirarchyTransform" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Src="~/TransformIdControl.ascx" TagName="TransformIdControl" TagPrefix="uc" %>
<%@ Register Src="~/DescriptionControl.ascx" TagName="DescriptionControl" TagPrefix="uc" %>
<%@ Register Src="~/TransformPriority.ascx" TagName="TransformPriority" TagPrefix="uc" %>
<%@ Register Src="~/AuditControl.ascx" TagName="AuditControl" TagPrefix="uc" %>
<%@ Register Src="~/SaveCallback/SaveCallbackControl.ascx" TagName="SaveCallbackControl" TagPrefix="uc" %>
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
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button ID="Button1" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button ID="SaveChangesButton" runat="server" CssClass="button save" Text="Apply" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                <asp:Button ID="CloseButton" runat="server" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
        </div>
        <div id="fieldMappingTab" style="display: none" class="designTab">
            <asp:UpdatePanel ID="HeirarchySelectionUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel ID="HeirarchySelectionPanel" runat="server">
                        <div class="contentOuter">
                            <div class="inputarea">

                                <span class="inputname">Transaction Id to Hierarchise</span>
                                <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true" DataTextField="text" DataValueField="value"
                                    DataSource='<%# TransactionIdentifiers() %>' OnSelectedIndexChanged="TransactionIdentifierDropDown_SelectedIndexChanged" />
                                <span class="formhelp">Select the top most transaction id that is to be made into a
                                hierarchy.</span> </p>
                            <p>
                                <span class="inputname">New Transaction Id</span>
                                <asp:TextBox ID="NewTranIDTextBox" runat="server" CssClass="textfield small noblock" />
                                <asp:Button ID="AddNewTranButton" runat="server" Text=">" CssClass="button buttonsmall" OnClick="AddNewTranButton_Click" />
                                <asp:DropDownList ID="TransactionIdDropDown" runat="server" AutoPostBack="true" OnSelectedIndexChanged="TransactionIdDropDown_SelectedIndexChanged" />
                            </p>
                                <p>
                                    <span class="inputname">Parent Id</span>
                                    <asp:DropDownList ID="ParentTransactionIdDropDown" runat="server" DataSource='<%# ParentTransactionIdentifiers() %>' />
                                    <span class="formhelp">Select the corresponding parent transaction id.</span>
                                </p>
                                <asp:Panel ID="CopyChildTranPanel" runat="server" Visible='<%# MakeTranIdHasChildren() %>'>
                                    <p>
                                        <span class="inputname">Copy Child Transactions To Transaction</span>
                                        <asp:DropDownList ID="CopyChildTransactionsDropDown" runat="server" DataSource='<%# GetRecordsToCopyChildren() %>' />
                                        <span class="formhelp">Select the transaction Id to move the underlying child transaction
                                        to. If left blank the transactions will be discarded.</span>
                                    </p>
                                </asp:Panel>
                                <p>
                                    <asp:Button ID="EditHeirRecordButton" runat="server" ToolTip="Edit" CssClass="button edit" OnClick="EditHeirRecordButton_Click" />
                                    <iman:DeleteWithConfirmButton ID="DeleteButton" runat="server" ConfirmationMessage="Are you sure you wish to delete this record?"
                                        ConfirmationTitle="Delete" OKText="OK" CancelText="Cancel" UpdatePanelID="HeirarchySelectionUpdatePanel" OnConfirm="RemoveHeirRecordButton_Click" />
                                </p>
                                <p>
                                    <span class="formhelp">Setup hierarchy by first specifying the transaction to make the
                                    hierarchy from. Add child transactions to the hierarchy, and associate them it with
                                    its parent transaction Id. Press the Edit button to display the fields to associate
                                    with the transaction and to specify the keys.</span>
                                </p>
                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonHierUpdatePanel" runat="server" UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <div class="leftbuttongrp">
                                            <asp:Button ID="RefreshPreviewHierButton" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                                        </div>
                                        <div class="middlerightgrp">
                                            <asp:Button ID="SaveHierButton" runat="server" CssClass="button save" Text="Save" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                            <asp:Button ID="CloseHierButton" runat="server" CssClass="button close" Text="Close" />
                                        </div>
                                    </ContentTemplate>
                                </asp:UpdatePanel>
                            </div>
                        </div>
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel ID="FieldMappingPanel" runat="server" Visible="false">
                        <div class="contentOuter">
                            <div class="inputarea">
                                <div class="fieldMappingGrid">
                                    <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server" BorderCollapse="Collapse" DragSelectionBackColor="Yellow"
                                        AutoFormat="VS 2008" DataMember="DefaultView" DataSourceCachingMode="None" ShowGroupDropArea="False"
                                        EnableCallbacks="False" PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="False"
                                        OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                        OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating">
                                        <TableDescriptor AllowNew="False" AllowEdit="False" AllowRemove="False" FormEditMode="DialogForm">
                                            <VisibleColumns>
                                                <syncfusion:GridVisibleColumnDescriptor Name="impname" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="import" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                                <syncfusion:GridVisibleColumnDescriptor Name="key" />
                                            </VisibleColumns>
                                            <Columns>
                                                <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="impname" MappingName="impname" HeaderText="Input Fld. Name" Width="100" />
                                                <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                                <syncfusion:GridColumnDescriptor Name="import" MappingName="import" HeaderText="Import"
                                                    Appearance-AnyRecordFieldCell-HorizontalAlignment="Center" Width="80">
                                                    <ItemTemplate>
                                                        <asp:CheckBox ID="ImportCheckBox" runat="server" Width="100%" Checked='<%# GetBoolFieldValue(Container) %>' />
                                                    </ItemTemplate>
                                                    <Appearance>
                                                        <AnyRecordFieldCell HorizontalAlignment="Center" />
                                                    </Appearance>
                                                </syncfusion:GridColumnDescriptor>
                                                <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="New Name" Width="100">
                                                    <ItemTemplate>
                                                        <asp:TextBox ID="NameTextBox" runat="server" CssClass="textfield small" Text='<%# GetFieldText(Container) %>' />
                                                    </ItemTemplate>
                                                </syncfusion:GridColumnDescriptor>
                                                <syncfusion:GridColumnDescriptor Name="key" MappingName="key" HeaderText="Key" Width="80">
                                                    <ItemTemplate>
                                                        <iman:NumericTextbox ID="KeyNumTextBox" runat="server" CssClass="textfield tiny" Decimals="0" Minimum="0" Maximum="99"
                                                            Value='<%# GetNumericFieldValue(Container) %>' />
                                                    </ItemTemplate>
                                                </syncfusion:GridColumnDescriptor>
                                            </Columns>
                                        </TableDescriptor>
                                        <ButtonBars>
                                            <syncfusion:PagerBar>
                                                <BarItems>
                                                    <syncfusion:ButtonBarItem Tooltip="Save Changes" Visible="True" />
                                                    <syncfusion:ButtonBarItem Tooltip="Cancel Changes" Visible="True" />
                                                    <syncfusion:ButtonBarItem ButtonBarItemType="Pager" Visible="True" />
                                                </BarItems>
                                            </syncfusion:PagerBar>
                                        </ButtonBars>
                                    </syncfusion:GridGroupingControl>
                                </div>
                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonP2FieldGridUpdatePanel" runat="server" UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <div class="leftbuttongrp">
                                            &nbsp;
                                        </div>
                                        <div class="middlerightgrp">
                                            <asp:Button ID="SaveFldMapButton" runat="server" CssClass="button save" Text="Apply" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                            <asp:Button ID="CloseFldMapButton" runat="server" CssClass="button cancel" Text="Cancel" />
                                        </div>
                                    </ContentTemplate>
                                </asp:UpdatePanel>
                            </div>
                        </div>
                    </asp:Panel>
                </ContentTemplate>
                <Triggers>
                    <asp:AsyncPostBackTrigger ControlID="EditHeirRecordButton" />
                </Triggers>
            </asp:UpdatePanel>
            <uc:SaveCallbackControl ID="DestructiveChangesSaveCallBack" runat="server" ConfirmationTitle="Changes Detected"
                ConfirmationText="Are you sure you want to delete these fields?" IsSaveDialog="true"
                OnSave="DestructiveChangesSaveCallBack_Confirm" OnCancel="DestructiveChangesSaveCallBack_Confirm" />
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
    <uc:SaveCallbackControl ID="ErrorReport" runat="server" ClientObjectID="errorReport" />
</div>

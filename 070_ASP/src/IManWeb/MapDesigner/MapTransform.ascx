<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.MapTransform" %>
<%@ Import Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<%@ Register Src="~/TransformIdControl.ascx" TagPrefix="uc" TagName="TransformIdControl" %>
<%@ Register Src="~/DescriptionControl.ascx" TagPrefix="uc" TagName="DescriptionControl" %>
<%@ Register Src="~/TransformPriority.ascx" TagPrefix="uc" TagName="TransformPriority" %>
<%@ Register Src="~/AuditControl.ascx" TagPrefix="uc" TagName="AuditControl" %>
<%@ Register Src="~/VBScriptEvaluator/VBScriptEvaluatorControl.ascx" TagPrefix="uc" TagName="VBScriptEvaluatorControl" %>
<%@ Register Src="~/SaveCallBack/SaveCallBackControl.ascx" TagPrefix="uc" TagName="SaveCallBackControl" %>
<%@ Register Src="~/PreviewGrid/PreviewGridControl.ascx" TagPrefix="uc" TagName="PreviewGridControl" %>
<iman:TranformModelSignalerCtl ID="TranformModelSignaler" runat="server" TransformHash='<%# GetTransformDef().HashCode %>' UpdatePanelUniqueId='<%# FieldMappingGridUpdatePanel.UniqueID %>' FieldMappingGridUniqueId='<%# FieldMappingGrid.UniqueID %>' />

<div id="formlayout">
    <div class="content">
        <div id="tabElement" style="overflow: hidden;"></div>
        <div id="setupTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc:TransformIdControl ID="TransformIdControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:DescriptionControl ID="DescriptionControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:TransformPriority ID="TransformPriorityControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <p>
                        <span class="inputname">Log Intermediate Script Results</span>
                        <asp:CheckBox ID="VerboseLogCheckBox" runat="server" EnableViewState="true" />
                        <span class="formhelp">Enabling will log verbosely the script transformations to file.
                        </span><span class="formhelp">This option if left on will consume substantial diskspace
                        and slow the transformation.</span> <span class="formhelp">It should only be used for
                            debugging.</span>
                    </p>
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="ButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button ID="RefreshPreviewButton" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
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
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <div class="contentOuter">
                        <div class="inputarea">
                            <asp:Panel ID="HeirarchicalSelectionPanel" runat="server">
                                <p>
                                    <span class="inputname">Current Transaction Id</span>
                                    <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true" OnSelectedIndexChanged="TransactionIdentifierDropDown_OnSelectedIndexChanged" />
                                    <span class="formhelp">Select the transaction id to edit.</span>
                                </p>
                            </asp:Panel>
                            <div class="fieldMappingGrid">
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server" BorderCollapse="1"
                                    DragSelectionBackColor="Yellow" AutoFormat="VS 2008" DataMember="DefaultView"
                                    DataSourceCachingMode="0" ShowGroupDropArea="False" EnableCallbacks="False"
                                    PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="True"
                                    OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                    OnPreRender="FieldMappingGrid_PreRender"
                                    OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating"
                                    OnDataSourceControlRowAdding="FieldMappingGrid_DataSourceControlRowAdding">
                                    <TableOptions AllowSortColumns="False" />
                                    <TableDescriptor AllowNew="True" AllowEdit="True" AllowRemove="True" FormEditMode="2"
                                        OnCurrentRecordContextChange="Table_CurrentRecordContextChange">
                                        <FormModeTemplate>
                                            <div class="contentfld">
                                                <asp:HiddenField ID="HashCodeHiddenFld" runat="server" Value='<%# Container.CurrentRecord is GridRecord ? FieldMappingGridState.FieldHash : GenerateNewFldHash() %>' />
                                                <span class="inputname">Current Field Name</span>
                                                <asp:TextBox ID="ImpNameTB" runat="server" CssClass="textfield small" Enabled="false" Text='<%# Container.CurrentRecord is GridRecord ? GetFieldText("impname", Container) : "" %>' />
                                                <span class="inputname">New Field Name</span>
                                                <asp:TextBox ID="NameTB" runat="server" CssClass="textfield small noblock" Enabled="true" Text='<%# FieldMappingGridState.FieldName %>' />
                                                <asp:Label ID="NameFieldExceptionLabel" runat="server" ForeColor="Red" />
                                                <span class="inputname">Field Type</span>
                                                <asp:DropDownList ID="FieldTypeDropDown" runat="server" DataValueField="Value"
                                                    DataSource='<%# GetFieldTypeList() %>'
                                                    SelectedIndex='<%# Container.CurrentRecord is GridRecord ? GetFieldTypeDDValue(FieldMappingGridState.FieldType) : 3 %>' />
                                                <span class="inputname">Log Key</span>
                                                <iman:NumericTextbox ID="LogKeyNumTextBox" runat="server" CssClass="textfield tiny" Decimals="0" Minimum="0" Maximum="99" Value='<%# FieldMappingGridState.LogKey %>' />
                                                <uc:VBScriptEvaluatorControl ID="VBScriptEvaluatorCtrl" runat="server" HeightInLines="12"
                                                    ShowSaveButton="false" ShowEvalCheckBox="true"
                                                    FieldName='<%# GetFieldText("name", Container) %>'
                                                    RecordId='<%# TransactionIdentifierDropDown.SelectedItem.Text %>'
                                                    TransformDef='<%# GetTransformDef() %>'
                                                    EvalText='<%# FieldMappingGridState.EvalText %>'
                                                    EvalTest='<%# FieldMappingGridState.EvalTest %>'
                                                    OnSaveCallBack="VBScriptEvaluator_SaveCallBack" />
                                            </div>
                                        </FormModeTemplate>
                                        <VisibleColumns>
                                            <syncfusion:GridVisibleColumnDescriptor Name="impname" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="eval" />
                                        </VisibleColumns>
                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="impname" MappingName="impname" HeaderText="Current Name" Width="100" />
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="New Name" Width="100" />
                                            <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="eval" MappingName="eval" HeaderText="Evaluate" Width="30" />
                                            <syncfusion:GridColumnDescriptor Name="value" MappingName="value" HeaderText="Evaluate String" Width="160" />
                                        </Columns>
                                        <EditFormSettings FormEditMode="2" />
                                    </TableDescriptor>
                                    <ButtonBars>
                                        <syncfusion:PagerBar ButtonBackColor="Control">
                                            <BarItems>
                                                <syncfusion:ButtonBarItem ButtonBarItemType="10" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="14" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="15" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="7" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="16" Text="" ImageUrl="images/UpArrow.png" Tooltip="Move Record Up" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="16" Text="" ImageUrl="images/DownArrow.png" Tooltip="Move Record Down" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="16" Text="" Tooltip="Delete Field" />
                                            </BarItems>
                                        </syncfusion:PagerBar>
                                    </ButtonBars>
                                </syncfusion:GridGroupingControl>
                            </div>
                            <uc:SaveCallBackControl ID="DeleteFieldCallBack" runat="server" ConfirmationText="Are you sure you want to delete this field?" ConfirmationTitle="Delete" SaveButtonText="Delete" IsSaveDialog="true" OnSave="DeleteFieldCallBack_Save" />
                        </div>
                        <div class="groupbottombtn">
                            <asp:UpdatePanel ID="FldMapButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                                <ContentTemplate>
                                    <div class="leftbuttongrp">
                                        <asp:Button ID="FldMapRefreshBtn" runat="server" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                                    </div>
                                    <div class="middlerightgrp">
                                        <asp:Button ID="FldMapSaveBtn" runat="server" CssClass="button save" Text="Apply" ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

                                        <asp:Button ID="FldMapCloseBtn" runat="server" CssClass="button close" Text="Close" />
                                    </div>
                                </ContentTemplate>
                            </asp:UpdatePanel>
                        </div>
                    </div>
                </ContentTemplate>
                <Triggers>
                    <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                    <asp:AsyncPostBackTrigger ControlID="SaveChangesButton" />
                </Triggers>
            </asp:UpdatePanel>
        </div>
        <div id="auditTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc:AuditControl ID="AuditControl" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="AuditUpdatePanel" runat="server" UpdateMode="Conditional">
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

<%@Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.FlattenTransform" EnableViewState="true" %>

<%@ Register Src="TransformIdControl.ascx" TagName="TransformIdControl" TagPrefix="uc1" %>
<%@ Register Src="DescriptionControl.ascx" TagName="DescriptionControl" TagPrefix="uc2" %>
<%@ Register Src="TransformPriority.ascx" TagName="TransformPriorityControl" TagPrefix="uc3" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" TagPrefix="syncfusion" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>
<%@ Register Src="PreviewGrid/PreviewGridControl.ascx" TagName="PreviewGridControl" TagPrefix="uc4" %>
<%@ Register Src="SaveCallBack/SaveCallBackControl.ascx" TagName="SaveCallBackControl" TagPrefix="uc5" %>
<%@ Register Assembly="Pelrobex.IManWebUI" TagPrefix="pelrobex" Namespace="Pelrobex.IManWebUI.Controls" %>
<%@ Register Src="AuditControl.ascx" TagName="AuditControl" TagPrefix="uc6" %>

<pelrobex:TranformModelSignalerCtl id="TranformModelSignaler"
    TransformHash="<%# base.GetTransformDef().HashCode %>"
    UpdatePanelUniqueId="<%# FieldMappingGridUpdatePanel.UniqueID %>"
    FieldMappingGridUniqueId="<%# FieldMappingGrid.UniqueID %>" runat="server" />

<div id="formlayout">
    <div class="content">
        <div id="tabElement" style="overflow: hidden;"></div>
        <div id="setupTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc1:TransformIdControl ID="TransformIdControl" TransformDefinition="<%# base.GetTransformDef() %>" runat="server" />
                    <uc2:DescriptionControl ID="DescriptionControl" TransformDefinition="<%# base.GetTransformDef() %>" runat="server" />
                    <uc3:TransformPriorityControl ID="TransformPriorityControl" TransformDefinition="<%# base.GetTransformDef() %>" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel runat="server" ID="ButtonUpdatePanel" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button runat="server" ID="RefreshPreviewButton" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button runat="server" ID="SaveChangesButton" CssClass="button save" Text="Apply" OnClick="SaveChangesButton_Click" ValidationGroup="AllControls" />

                                <asp:Button runat="server" ID="CloseButton" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
        </div>
        <div id="fieldMappingTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <asp:UpdatePanel runat="server" ID="FlattenSelectionUpdatePanel" UpdateMode="Conditional">
                        <ContentTemplate>
                            <p>
                                <span class="inputname">Transaction Id to Flatten</span>
                                <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true" OnSelectedIndexChanged="TransactionIdentifierDropDown_SelectedIndexChanged" />
                                <span class="formhelp">Select the top most transaction id that is to be flattened. All
                                underlying children</span> <span class="formhelp">transactions will become fields of
                                    the result.</span>
                            </p>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                    <asp:Panel ID="V3Controls" runat="server">
                        <p>
                            <span class="inputname">Use V3 Logic</span>
                            <asp:CheckBox ID="UseV3ChkBox" runat="server" Checked='<%# base.GetBooleanProperty("usev3") %>' />
                            <span class="formhelp">When selected the transform will use the old logic present in
                            versions 3.2 and earlier. Deselecting will use the new Flatten logic, and V3 logic
                            cannot be re-enabled.</span>
                        </p>
                    </asp:Panel>
                    <p>
                        <span class="inputname">Use Strict Join Logic</span>
                        <asp:CheckBox ID="StrictJoinChkBox" runat="server" Checked='<%# base.GetBooleanProperty("jointype") %>' />
                        <span class="formhelp">When selected the Cartesian Join logic will be used otherwise
                        Outer Join logic will be used.</span>
                    </p>
                    <asp:UpdatePanel runat="server" ID="FieldMappingGridUpdatePanel" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="fieldMappingGrid">
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server" BorderCollapse="Collapse" DragSelectionBackColor="Yellow" AutoFormat="VS 2008"
                                    DataMember="DefaultView" DataSourceCachingMode="None" ShowGroupDropArea="false" EnableCallbacks="false"
                                    PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="true" OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked" OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating">
                                    <TableDescriptor AllowNew="false" AllowEdit="false" AllowRemove="false">
                                        <VisibleColumns>
                                            <syncfusion:GridVisibleColumnDescriptor Name="imptranid"></syncfusion:GridVisibleColumnDescriptor>
                                            <syncfusion:GridVisibleColumnDescriptor Name="impname"></syncfusion:GridVisibleColumnDescriptor>
                                            <syncfusion:GridVisibleColumnDescriptor Name="type"></syncfusion:GridVisibleColumnDescriptor>
                                            <syncfusion:GridVisibleColumnDescriptor Name="import"></syncfusion:GridVisibleColumnDescriptor>
                                            <syncfusion:GridVisibleColumnDescriptor Name="name"></syncfusion:GridVisibleColumnDescriptor>
                                        </VisibleColumns>

                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80"></syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="imptranid" MappingName="imptranid" HeaderText="Import Tran Id" Width="100"></syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="impname" MappingName="impname" HeaderText="Import Field" Width="100"></syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80"></syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="import" MappingName="import" HeaderText="Import" Width="80">
                                                <ItemTemplate>
                                                    <asp:CheckBox runat="server" ID="ImportCheckBox" Width="100%" Checked="<%# base.GetBoolFieldValue(Container) %>" />
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="New Name"  Width="100">
                                                <ItemTemplate>
                                                    <asp:TextBox runat="server" ID="FieldNameTextBox" CssClass="textfield small" Text="<%# base.GetFieldText(Container) %>"/>
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                        </Columns>
                                     </TableDescriptor>
                                    <ButtonBars>
                                        <syncfusion:PagerBar ButtonBackColor="ButtonFace">
                                            <BarItems>
                                                <syncfusion:ButtonBarItem Tooltip="Start Edit"></syncfusion:ButtonBarItem>
                                                <syncfusion:ButtonBarItem Tooltip="Save Changes" Visible="false"></syncfusion:ButtonBarItem>
                                                <syncfusion:ButtonBarItem Tooltip="Cancel Changes" Visible="false"></syncfusion:ButtonBarItem>
                                                <syncfusion:ButtonBarItem ButtonBarItemType="AddNewRow" Visible="false"></syncfusion:ButtonBarItem> 
                                                <syncfusion:ButtonBarItem ButtonBarItemType="RemoveRow" Visible="false"></syncfusion:ButtonBarItem>
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Filter" Visible="false"></syncfusion:ButtonBarItem>                                                                                           
                                                <syncfusion:ButtonBarItem ButtonBarItemType="ExportExcel" Visible="true"></syncfusion:ButtonBarItem>
                                            </BarItems>
                                        </syncfusion:PagerBar>
                                    </ButtonBars>
                                </syncfusion:GridGroupingControl>
                            </div>
                        </ContentTemplate>
                        <Triggers>
                            <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                        </Triggers>
                    </asp:UpdatePanel>
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel runat="server" ID="ButtonP2UpdatePanel" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button runat="server" ID="FldMapRefreshBtn" CssClass="button refresh" Text="Refresh" Width="90px" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button runat="server" ID="FldMapSaveBtn" CssClass="button save" Text="Apply" OnClick="SaveChangesButton_Click" ValidationGroup="AllControls" />

                                <asp:Button runat="server" ID="FldMapCloseBtn" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
                <uc5:SaveCallBackControl ID="DestructiveChangesSaveCallBack" runat="server" ConfirmationTitle="Changes Detected" ConfirmationText="Are you sure you want to delete these fields?" IsSaveDialog="true" OnSave="DestructiveChangesSaveCallBack_Confirm" OnCancel="DestructiveChangesSaveCallBack_Confirm" />
            </div>
        </div>
        <div id="auditTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc6:AuditControl ID="AuditControl" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel runat="server" ID="FldMapButtonUpdatePanel" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button runat="server" ID="AuditRefreshBtn" CssClass="button refresh" Text="Refresh" OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button runat="server" ID="AuditSaveBtn" CssClass="button save" Text="Apply" OnClick="SaveChangesButton_Click" ValidationGroup="AllControls" />

                                <asp:Button runat="server" ID="AuditCloseBtn" CssClass="button close" Text="Close" />
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
        </div>
    </div>
    <div class="content">
        <uc4:PreviewGridControl ID="PreviewGridControl" runat="server" />
    </div>
</div>
<div>
    <uc5:SaveCallBackControl ID="ErrorReport" runat="server" ClientObjectID="errorReport"/>
</div>

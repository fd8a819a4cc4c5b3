<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SortTransform.ascx.cs" Inherits="Pelrobex.IManWebUI.SortTransform" %>
<%@ Register Src="~/TransformIdControl.ascx" TagPrefix="uc" TagName="TransformIdControl" %>
<%@ Register Src="~/DescriptionControl.ascx" TagPrefix="uc" TagName="DescriptionControl" %>
<%@ Register Src="~/TransformPriority.ascx" TagPrefix="uc" TagName="TransformPriority" %>
<%@ Register Src="~/AuditControl.ascx" TagPrefix="uc" TagName="AuditControl" %>
<%@ Register Src="~/PreviewGrid/PreviewGridControl.ascx" TagPrefix="uc" TagName="PreviewGridControl" %>
<%@ Register Src="~/SaveCallback/SaveCallbackControl.ascx" TagPrefix="uc" TagName="SaveCallbackControl" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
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
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server">
                <ContentTemplate>
                    <div class="contentOuter">
                        <div class="inputarea">
                            <asp:Panel ID="HeirarchicalSelectionPanel" runat="server">
                                <p>
                                    <span class="inputname">Transaction Id to Sort</span>
                                    <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true" OnSelectedIndexChanged="TransactionIdentifierDropDown_OnSelectedIndexChanged" />
                                </p>
                            </asp:Panel>
                            <div class="fieldMappingGrid">
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server"
                                    BorderCollapse="Separate"
                                    DragSelectionBackColor="Yellow"
                                    AutoFormat="VS 2008"
                                    DataMember="DefaultView"
                                    DataSourceCachingMode="ViewState"
                                    ShowGroupDropArea="False"
                                    EnableCallbacks="False"
                                    PageSize="15"
                                    PageIndexButtonCount="7"
                                    PostBackOnRowDblClick="False"
                                    OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                    OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating">
                                    <TableDescriptor AllowNew="False" AllowEdit="False" AllowRemove="False">
                                        <VisibleColumns>
                                            <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="sortkey" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="sortdirectionname" />
                                        </VisibleColumns>
                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="New Name" Width="100" />
                                            <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="sortkey" MappingName="sortkey" HeaderText="Sort Order" Width="80">
                                                <ItemTemplate>
                                                    <iman:NumericTextbox ID="FieldKeyNumTextBox" runat="server" CssClass="textfield verysmall" Decimals="0" Minimum="0" Maximum="99"
                                                        Value='<%# Convert.ToInt32(GetFieldText(Container)) %>' />
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="sortdirectionname" MappingName="sortdirectionname" HeaderText="Direction" Width="100">
                                                <ItemTemplate>
                                                    <asp:DropDownList ID="SortOrderDD" runat="server" DataTextField="Value" DataValueField="Key"
                                                        DataSource='<%# SortDirections() %>'
                                                        SelectedIndex='<%# GetSortDirectionDropDownIndex(Container) %>' />
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                        </Columns>
                                    </TableDescriptor>
                                    <ButtonBars>
                                        <syncfusion:PagerBar ButtonBackColor="Control">
                                            <BarItems>
                                                <syncfusion:ButtonBarItem Tooltip="Start Edit" />
                                                <syncfusion:ButtonBarItem Tooltip="Save Changes" Visible="False" />
                                                <syncfusion:ButtonBarItem Tooltip="Cancel Changes" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="AddNew" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Delete" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Refresh" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Pager" Visible="True" />
                                            </BarItems>
                                        </syncfusion:PagerBar>
                                    </ButtonBars>
                                </syncfusion:GridGroupingControl>
                            </div>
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
    <uc:SaveCallbackControl ID="ErrorReport" runat="server" ClientObjectID="errorReport" />
</div>

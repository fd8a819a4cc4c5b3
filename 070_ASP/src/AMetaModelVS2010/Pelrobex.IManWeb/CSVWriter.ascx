<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.CSVWriter" %>
<%@ Register TagPrefix="iman" Namespace="Pelrobex.IManWebUI.Controls" Assembly="Pelrobex.IManWebUI" %>
<%@ Register TagPrefix="syncfusion" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" Assembly="Syncfusion.Grid.Grouping.Web" %>
<%@ Register TagPrefix="uc" TagName="TransformIdControl" Src="~/TransformIdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="DescriptionControl" Src="~/DescriptionControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TransformPriority" Src="~/TransformPriority.ascx" %>
<%@ Register TagPrefix="uc" TagName="IOControllerCoordinator" Src="~/IOControllerCoordinator.ascx" %>
<%@ Register TagPrefix="uc" TagName="WriteCommitTransaction" Src="~/WriteCommitTransaction.ascx" %>
<%@ Register TagPrefix="uc" TagName="AuditControl" Src="~/AuditControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PreviewGridControl" Src="~/PreviewGrid/PreviewGridControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SaveCallbackControl" Src="~/SaveCallback/SaveCallbackControl.ascx" %>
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
                    <p>
                        <span class="inputname">Field Delimiter</span>
                        <asp:TextBox ID="FieldDelimiterTextBox" runat="server" CssClass="textfield small"></asp:TextBox>
                        <span class="formhelp">Field delimiters are usually commas, pipes (|), for tab use \t</span>
                    </p>
                    <p>
                        <span class="inputname">Line Delimiter</span>
                        <asp:DropDownList ID="LineDelimiterDropDown" runat="server" CssClass="medium"
                            DataSource='<%# Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.eCSVWriterLineDelimiterType)) %>'
                            DataTextField="value" DataValueField="key">
                        </asp:DropDownList>
                    </p>
                    <p>
                        <span class="inputname">Quote Text Fields</span>
                        <asp:DropDownList ID="QuoteStringsDropDownList" runat="server" CssClass="medium"
                            DataSource='<%# Pelrobex.Resources.ResourceEnumConverter.GetValues(typeof(Pelrobex.Resources.WriterQuoteString)) %>'
                            DataTextField="value" DataValueField="key">
                        </asp:DropDownList>
                    </p>
                    <p>
                        <span class="inputname">Write Header Rows</span>
                        <asp:CheckBox ID="WriteHeadersChkBox" runat="server" />
                    </p>
                    <uc:WriteCommitTransaction ID="CommitTransaction" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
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
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <div class="contentOuter">
                        <div class="inputarea">
                            <asp:Panel ID="HeirarchicalSelectionPanel" runat="server">
                                <p>
                                    <span class="inputname">Current Transaction Id</span>
                                    <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="True"
                                        DataSource='<%# TransactionIdentifiers() %>'
                                        DataTextField="text" DataValueField="value"
                                        OnSelectedIndexChanged="TransactionIdentifierDropDown_SelectedIndexChanged">
                                    </asp:DropDownList>
                                    <span class="formhelp">Select the transaction id to edit.</span>
                                </p>
                            </asp:Panel>
                            <div class="fieldMappingGrid">
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server"
                                    BorderCollapse="Separate"
                                    DragSelectionBackColor="Yellow"
                                    AutoFormat="VS 2008"
                                    DataMember="DefaultView"
                                    DataSourceCachingMode="None"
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
                                            <syncfusion:GridVisibleColumnDescriptor Name="export" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="mapto" />
                                        </VisibleColumns>
                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="Field Name" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="export" MappingName="export" HeaderText="Export" Width="40">
                                                <ItemTemplate>
                                                    <asp:CheckBox ID="ExportFldChkBox" runat="server" Checked='<%# GetBoolFieldValue(Container) %>' />
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="mapto" MappingName="mapto" HeaderText="Field Heading" Width="80">
                                                <ItemTemplate>
                                                    <asp:TextBox ID="MapToTxtBox" runat="server" CssClass="textfield small" Text='<%# GetFieldText(Container) %>' />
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
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Custom" Text="" ImageUrl="images/UpArrow.png" Tooltip="Move Record Up" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Custom" Text="" ImageUrl="images/DownArrow.png" Tooltip="Move Record Down" />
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

<%@ control language="c#" autoeventwireup="true" inherits="Pelrobex.IManWebUI.ParameterReader" %>

<div id="formlayout">
    <div class="content">
        <div id="tabElement" style="overflow: hidden;"></div>
        <div id="setupTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc:TransformIdControl ID="TransformIdControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:DescriptionControl ID="DescriptionControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:TransformPriorityControl ID="TransformPriorityControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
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
            <div class="contentOuter">
                <div class="inputarea">
                    <asp:UpdatePanel ID="TransactionUpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <asp:Panel ID="TransactionControlsPanel" runat="server">
                                <p>
                                    <span class="inputname">Transaction Id</span>
                                    <asp:TextBox ID="TransactionIdTextBox" runat="server" CssClass="textfield medium" CausesValidation="true"></asp:TextBox>
                                    <asp:RegularExpressionValidator ID="TranIdRegExValidator" runat="server" ErrorMessage="Transaction Ids can only contain alphanumeric characters."
                                        ValidationExpression="^[a-zA-Z0-9]+$" SetFocusOnError="true" ControlToValidate="TransactionIdTextBox" Display="Dynamic" ValidationGroup="AllControls">
                                    </asp:RegularExpressionValidator>
                                </p>
                            </asp:Panel>
                        </ContentTemplate>
                        <Triggers>
                            <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                        </Triggers>
                    </asp:UpdatePanel>
                    <div class="fieldMappingGrid">
                        <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server" UpdateMode="Conditional">
                            <ContentTemplate>
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server" BorderCollapse="Separate" DragSelectionBackColor="Yellow"
                                    AutoFormat="VS 2008" DataMember="DefaultView" DataSourceCachingMode="ViewState" ShowGroupDropArea="false"
                                    EnableCallbacks="false" PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="false"
                                    OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked" OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating">
                                    <TableDescriptor AllowNew="false" AllowEdit="false" AllowRemove="false">
                                        <VisibleColumns>
                                            <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="import" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                        </VisibleColumns>
                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="Field Name" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="import" MappingName="import" HeaderText="Import" Width="80">
                                                <ItemTemplate>
                                                    <asp:CheckBox ID="ImportCheckBox" runat="server" Checked='<%# GetBoolFieldValue((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)Container) %>' Width="100%" />
                                                </ItemTemplate>
                                            </syncfusion:GridColumnDescriptor>
                                            <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80">
                                                <ItemTemplate>
                                                    <asp:DropDownList ID="FieldTypeDropDown" runat="server" Width="100%" DataValueField="Value"
                                                        DataSource='<%# GetFieldTypeList() %>' SelectedIndex='<%# GetTypeDropDownValue((Syncfusion.Web.UI.WebControls.Grid.Grouping.GridCell)Container) %>'></asp:DropDownList>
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
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Remove" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Find" Visible="False" />
                                                <syncfusion:ButtonBarItem ButtonBarItemType="Pager" Visible="True" />
                                            </BarItems>
                                        </syncfusion:PagerBar>
                                    </ButtonBars>
                                </syncfusion:GridGroupingControl>
                            </ContentTemplate>
                            <Triggers>
                                <asp:AsyncPostBackTrigger ControlID="RefreshPreviewButton" />
                            </Triggers>
                        </asp:UpdatePanel>
                    </div>
                    <uc:SaveCallBackControl id="DestructiveChangesSaveCallBack" IsSaveDialog="true" runat="server"
                    ConfirmationTitle="Changes Detected" ConfirmationText="Are you sure you want to delete these fields?"
                    OnSave="DestructiveChangesSaveCallBack_Confirm" OnCancel="DestructiveChangesSaveCallBack_Confirm"/>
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
    <uc:SaveCallBackControl id="ErrorReport" runat="server" ClientObjectID="errorReport"/>
</div>

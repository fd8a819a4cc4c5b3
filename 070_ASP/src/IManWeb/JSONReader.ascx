<![CDATA[
<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.JSONReader" %>
<%@ Import Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="Pelrobex" %>
<%@ Register Src="TransformIdControl.ascx" TagName="TransformIdControl" TagPrefix="uc6" %>
<%@ Register Src="DescriptionControl.ascx" TagName="DescriptionControl" TagPrefix="uc7" %>
<%@ Register Src="TransformPriority.ascx" TagName="TransformPriorityControl"
    TagPrefix="uc8" %>
<%@ Register Src="IOControllerCoordinator.ascx" TagName="IOControllerCoordinator"
    TagPrefix="uc9" %>
<%@ Register Src="AuditControl.ascx" TagName="AuditControl" TagPrefix="uca" %>
<%@ Register Src="PreviewGrid/PreviewGridControl.ascx" TagName="PreviewGridControl" TagPrefix="ucb" %>
<%@ Register Src="SaveCallBack/SaveCallBackControl.ascx" TagName="SaveCallBackControl" TagPrefix="ucc" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web, Version=12.2460.0.24, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89"
    Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="ejgb" %>
<%@ Register Assembly="Syncfusion.Tools.Web, Version=12.2460.0.24, Culture=neutral, PublicKeyToken=3d67ed1f87d44c89"
    Namespace="Syncfusion.Web.UI" TagPrefix="ejt" %>
<Pelrobex:TranformModelSignalerCtl ID="TranformModelSignaler" runat="server"
    TransformHash='<%# GetTransformDef().HashCode %>'
    UpdatePanelUniqueId='<%# FieldMappingGridUpdatePanel.UniqueID %>'
    FieldMappingGridUniqueId='<%# FieldMappingGrid.UniqueID %>' />

<div id="formlayout">
    <div class="content">
        <div id="tabElement" style="overflow: hidden;"></div>
        <div id="setupTab" style="display: none" class="designTab">
            <div class="contentOuter">
                <div class="inputarea">
                    <uc6:TransformIdControl ID="TransformIdControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc7:DescriptionControl ID="DescriptionControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc8:TransformPriorityControl ID="TransformPriorityControl" runat="server" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc9:IOControllerCoordinator ID="IOControllerCoordinator" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="ButtonP1UpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button Text="Refresh" CssClass="button refresh" ID="Button2" OnClick="RefreshPreview_Click"
                                    runat="server" ValidationGroup="RequiredReadCtls"></asp:Button>
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button Text="Save" CssClass="button save" ID="Button1" OnClick="SaveChangesButton_Click"
                                    runat="server"></asp:Button>
                                <asp:Button Text="Close" CssClass="button close" ID="CloseChangesButton" runat="server">
                                </asp:Button>

                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
            <ucc:SaveCallBackControl ID="DestructiveChangesSaveCallBack" ConfirmationTitle="Changes Detected"
                IsSaveDialog="true" OnSave="DestructiveChangesSaveCallBack_Confirm" OnCancel="DestructiveChangesSaveCallBack_Confirm"
                runat="server" />
        </div>
        <div id="fieldMappingTab" style="display: none" class="designTab">
            <asp:UpdatePanel ID="TransactionSetupUpdatePanel" runat="server" UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel runat="server" ID="TransactionSetupPanel">
                        <div class="contentOuter">
                            <div class="inputarea">

                                <p>
                                    <span class="inputname">JSON Entry Point</span>
                                    <asp:TextBox ID="JSONInitPathTextBox" runat="server" CssClass="textfield large" />
                                    <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ErrorMessage="Transaction Ids can only contain alphanumeric characters."
                                        ValidationExpression="^[a-zA-Z0-9]+$" 
                                        SetFocusOnError="True" ControlToValidate="NewTranIDTextBox" 
                                        Display="Dynamic" ValidationGroup="AllControls">
                                    </asp:RegularExpressionValidator>
                                </p>
                                <p>
                                    <span class="inputname">New Transaction Id</span>
                                    <asp:TextBox ID="NewTranIDTextBox" runat="server" CssClass="textfield small noblock">
                                    </asp:TextBox>
                                    <asp:RegularExpressionValidator ID="TranIdRegExValidator" runat="server" ErrorMessage="Transaction Ids can only contain alphanumeric characters."
                                    ValidationExpression="^[a-zA-Z0-9]+$" 
                                        SetFocusOnError="True" ControlToValidate="NewTranIDTextBox" 
                                        Display="Dynamic" ValidationGroup="AllControls">
                            </asp:RegularExpressionValidator>
                                    <asp:Button ID="AddNewTranButton" runat="server" Text=">" OnClick="AddNewTranButton_Click"
                                        CssClass="button buttonsmall" />
                                    <asp:DropDownList ID="TransactionIdDropDown" runat="server" AutoPostBack="true"
                                        DataSource='<%# TransactionIdentifiers() %>' DataTextField="text" DataValueField="value"
                                        OnSelectedIndexChanged="TransactionIdDropDown_SelectedIndexChanged">
                                    </asp:DropDownList>
                                </p>
                                <p>
                                    <span class="inputname">Parent Id</span>
                                    <asp:DropDownList ID="ParentTransactionIdDropDown" runat="server" DataSource='<%# ParentTransactionIdentifiers() %>' />
                                    <span class="formhelp">Select the corresponding parent transaction id.</span>
                                </p>
                                <p>
                                    <asp:Button ID="EditRecordButton" runat="server" ToolTip="Edit" OnClick="EditRecordButton_Click"
                                        CssClass="button edit" />
                                    <Pelrobex:DeleteWithConfirmButton 
                                    ConfirmationMessage="Are you sure you wish to delete this record?"
                                    ConfirmationTitle="Delete" OKText="OK" CancelText="Cancel" 
                                    UpdatePanelID="TransactionSetupUpdatePanel" ID="DeleteButton" 
                                    OnConfirm="DeleteRecordsSaveCallBack_Confirm" runat="server" />
                                </p>
                                <p>
                                    <span class="formhelp">Setup heirarchy by first specifying the transaction to make the
                                    heirarchy from. Add child transactions to the heirarchy, and associate them it with
                                    its parent transaction Id. Press the Edit button to display the fields to associate
                                    with the transaction and to specify the keys.</span>
                                </p>
                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonP2UpdatePanel" runat="server"
                                    UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <div class="leftbuttongrp">
                                            <asp:Button Text="Refresh" CssClass="button refresh" ID="RefreshPreviewButton" OnClick="RefreshPreview_Click"
                                                runat="server"></asp:Button>
                                        </div>
                                        <div class="middlerightgrp">
                                            <asp:Button Text="Save" CssClass="button save" ID="Button3" OnClick="SaveChangesButton_Click"
                                                ValidationGroup="AllControls" runat="server"></asp:Button>

                                            <asp:Button Text="Close" CssClass="button close" ID="Button4" runat="server"></asp:Button>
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
            <asp:UpdatePanel ID="FieldMappingGridUpdatePanel" runat="server"
                UpdateMode="Conditional">
                <ContentTemplate>
                    <asp:Panel runat="server" ID="FieldMappingPanel" Visible="false">
                        <div class="contentOuter">
                            <div class="inputarea">
                                <p>
                                    <span class="inputname">Transaction JSON Path</span>
                                    <asp:TextBox ID="RecordXPathTextBox" runat="server" CssClass="textfield large" />
                                    <span class="formhelp">Enter the relative JSON path for the transaction type.</span>
                                </p>
                                <asp:Panel runat="server" ID="ControllerPathPanel" Visible='<%# SteppableIOController %>'>
                                    <p>
                                        <span class="inputname">Url For Steppable Reader</span>
                                        <asp:TextBox ID="SteppableControllerPathTB" runat="server" CssClass="textfield large" />
                                    </p>
                                </asp:Panel>
                                <div class="fieldMappingGrid">
                                    <ejgb:GridGroupingControl ID="FieldMappingGrid" runat="server" BorderCollapse="Collapse"
                                        DragSelectionBackColor="Yellow" AutoFormat="VS 2008" DataMember="DefaultView"
                                        DataSourceCachingMode="None" ShowGroupDropArea="False" EnableCallbacks="False"
                                        PageSize="15" PageIndexButtonCount="7" PostBackOnRowDblClick="True"
                                        OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                        OnPreRender="FieldMappingGrid_PreRender"
                                        OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating"
                                        OnDataSourceControlRowAdding="FieldMappingGrid_DataSourceControlRowAdding">
                                        <TableDescriptor AllowNew="True" AllowEdit="True" AllowRemove="True" FormEditMode="InlineFormTemplate"
                                            OnCurrentRecordContextChange="Table_CurrentRecordContextChange">
                                            <FormModeTemplate>
                                                <div class="contentfld">
                                                    <asp:HiddenField ID="HashCodeHiddenFld" runat="server"
                                                        Value='<%# (Container.CurrentRecord is GridRecord) ? GetFieldText("hashcode", Container) : GenerateNewFldHash() %>' />
                                                    <span class="inputname">Field Name</span>
                                                    <asp:TextBox ID="NameTB" runat="server" CssClass="textfield small"
                                                        Text='<%# GetFieldText("name", Container) %>'
                                                        Enabled='<%# !(Container.CurrentRecord is GridRecord) %>' />
                                                    <asp:Label ID="NameFieldExceptionLabel" runat="server" ForeColor="Red" />
                                                    <span class="inputname">FieldType</span>
                                                    <asp:DropDownList ID="FieldTypeDropDown" runat="server" DataValueField="Value" Enabled="true"
                                                        DataSource='<%# GetFieldTypeList() %>'
                                                        SelectedIndex='<%# (Container.CurrentRecord is GridRecord) ? GetTypeDropDownValue("type", Container) : 3 %>' />
                                                    <span class="inputname">Is Relative JSON Path</span>
                                                    <asp:CheckBox ID="RelativeJSONPathChkBox" runat="server"
                                                        Checked='<%# (Container.CurrentRecord is GridRecord) ? GetBoolFieldValue("isrelative", Container) : true %>' />
                                                    <span class="inputname">JSON Path</span>
                                                    <asp:TextBox ID="JSONPathTB" runat="server" CssClass="textfield large" Enabled="true"
                                                        Text='<%# GetFieldText("xpath", Container) %>' />
                                                </div>
                                            </FormModeTemplate>
                                            <VisibleColumns>
                                                <ejgb:GridVisibleColumnDescriptor Name="name" />
                                                <ejgb:GridVisibleColumnDescriptor Name="isrelative" />
                                                <ejgb:GridVisibleColumnDescriptor Name="xpath" />
                                                <ejgb:GridVisibleColumnDescriptor Name="type" />
                                            </VisibleColumns>
                                            <Columns>
                                                <ejgb:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                                <ejgb:GridColumnDescriptor Name="name" MappingName="name" HeaderText="Field Name" Width="80" />
                                                <ejgb:GridColumnDescriptor Name="isrelative" MappingName="isrelative" HeaderText="Relative" Width="80" />
                                                <ejgb:GridColumnDescriptor Name="xpath" MappingName="xpath" HeaderText="JSON Path" Width="80" />
                                                <ejgb:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                            </Columns>
                                        </TableDescriptor>
                                        <ButtonBars>
                                            <ejgb:PagerBar ButtonBackColor="Control">
                                                <BarItems>
                                                    <ejgb:ButtonBarItem ButtonBarItemType="AddNew" />
                                                    <ejgb:ButtonBarItem ButtonBarItemType="Edit" />
                                                    <ejgb:ButtonBarItem ButtonBarItemType="Save" />
                                                    <ejgb:ButtonBarItem ButtonBarItemType="Pager" />
                                                    <ejgb:ButtonBarItem ButtonBarItemType="Delete" Text="" Tooltip="Delete Field" />
                                                </BarItems>
                                            </ejgb:PagerBar>
                                        </ButtonBars>
                                    </ejgb:GridGroupingControl>
                                </div>
                                <ucc:SaveCallBackControl ID="DeleteFieldCallBack" 
                                    ConfirmationText="Are you sure you want to delete this field?" IsSaveDialog="true" 
                                    ConfirmationTitle="Delete" SaveButtonText="Delete" 
                                    OnSave="DeleteFieldCallBack_Save" runat="server" />

                            </div>
                            <div class="groupbottombtn">
                                <asp:UpdatePanel ID="ButtonP2FieldGridUpdatePanel" runat="server" UpdateMode="Conditional">
                                    <ContentTemplate>
                                        <asp:Panel runat="server" ID="ButtonP2Panel">
                                            <div class="leftbuttongrp">
                                                <asp:Button Text="Refresh" CssClass="button refresh" ID="Button5" OnClick="RefreshPreview_Click"
                                                    runat="server"></asp:Button>
                                            </div>
                                            <div class="middlerightgrp">
                                                <asp:Button ID="SaveRecordButton" runat="server" Text="Save" ValidationGroup="RequiredFields"
                                                    CssClass="button save" OnClick="SaveRecordButton_Click" />
                                                <asp:Button ID="CancelRecordButton" runat="server" Text="Cancel"
                                                    CssClass="button cancel" OnClick="CancelRecordButton_Click" />
                                            </div>
                                        </asp:Panel>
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
                    <uca:AuditControl ID="AuditControl" runat="server" />
                </div>
                <div class="groupbottombtn">
                    <asp:UpdatePanel ID="FldMapButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                        <ContentTemplate>
                            <div class="leftbuttongrp">
                                <asp:Button Text="Refresh" CssClass="button refresh" ID="FldMapRefreshBtn" OnClick="RefreshPreview_Click"
                                    runat="server"></asp:Button>
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button Text="Apply" CssClass="button save" ID="FldMapSaveBtn" OnClick="SaveChangesButton_Click"
                                    ValidationGroup="AllControls" runat="server"></asp:Button>

                                <asp:Button Text="Close" CssClass="button close" ID="FldMapCloseBtn" runat="server"></asp:Button>
                            </div>
                        </ContentTemplate>
                    </asp:UpdatePanel>
                </div>
            </div>
        </div>
    </div>
    <div class="content">
        <ucb:PreviewGridControl ID="PreviewGridControl" runat="server" />
    </div>
</div>
<div>
    <ucc:SaveCallBackControl ID="ErrorReport" ClientObjectID="errorReport" runat="server" />
</div>
]]>

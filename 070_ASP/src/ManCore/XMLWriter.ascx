<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.XMLWriter" %>
<%@ Register Assembly="Pelrobex.IManWebUI" Namespace="Pelrobex.IManWebUI.Controls" TagPrefix="iman" %>
<%@ Register Assembly="Syncfusion.Grid.Grouping.Web" Namespace="Syncfusion.Web.UI.WebControls.Grid.Grouping" TagPrefix="syncfusion" %>
<%@ Register Src="~/TransformIdControl.ascx" TagName="TransformIdControl" TagPrefix="uc" %>
<%@ Register Src="~/DescriptionControl.ascx" TagName="DescriptionControl" TagPrefix="uc" %>
<%@ Register Src="~/TransformPriority.ascx" TagName="TransformPriority" TagPrefix="uc" %>
<%@ Register Src="~/IOControllerCoordinator.ascx" TagName="IOControllerCoordinator" TagPrefix="uc" %>
<%@ Register Src="~/WriteCommitTransaction.ascx" TagName="WriteCommitTransaction" TagPrefix="uc" %>
<%@ Register Src="~/OmitHeader.ascx" TagName="OmitHeader" TagPrefix="uc" %>
<%@ Register Src="~/XmlNamespaceDeclarer.ascx" TagName="XmlNamespaceDeclarer" TagPrefix="uc" %>
<%@ Register Src="~/PathValidatorCtl/PathValidator.ascx" TagName="PathValidator" TagPrefix="uc" %>
<%@ Register Src="~/AuditControl.ascx" TagName="AuditControl" TagPrefix="uc" %>
<%@ Register Src="~/PreviewGrid/PreviewGridControl.ascx" TagName="PreviewGridControl" TagPrefix="uc" %>
<%@ Register Src="~/SaveCallback/SaveCallbackControl.ascx" TagName="SaveCallbackControl" TagPrefix="uc" %>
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
                    <br />
                    <span class="inputname">Template Document</span>
                    <asp:TextBox ID="TemplateDocumentTextBox" runat="server" CssClass="textfield large" Text='<%# GetTemplatePath() %>'></asp:TextBox>
                    <span class="formhelp">Use a template to write the data to a pre-formatted document.</span>
                    <uc:WriteCommitTransaction ID="CommitTransaction" runat="server" SupportsCommittableTransaction="true" TransformDefinition='<%# GetTransformDef() %>' />
                    <uc:OmitHeader ID="OmitHeader" runat="server" TransformDefinition='<%# GetTransformDef() %>' />

                    <p>
                        <div class="ExpandableHeader">
                            <img alt="plus" src="images/plus.svg" class="expandicon" />
                            Xml Namespace Declaration
                        </div>
                        <div class="ExpandableBody">
                            <div id="NamespaceOptions">
                                <uc:XmlNamespaceDeclarer ID="XmlNamespaceDeclarer" runat="server" />
                            </div>
                        </div>
                    </p>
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
                            <div class="ExpandableHeader">
                                <img alt="plus" src="images/plus.svg" class="expandicon" />
                                Initial XPath
                            </div>
                            <div class="ExpandableBody">
                                <div id="InitXPathOptions">
                                    <p>
                                        <span class="inputname">Initial XPath</span>
                                        <uc:PathValidator ID="XMLInitPathValidator" runat="server" PathSyntax="XPath" ValidationGroup="AllControls" />
                                    </p>
                                </div>
                            </div>
                            <asp:Panel ID="HeirarchicalSelectionPanel" runat="server">
                                <p>
                                    <span class="inputname">Current Transaction Id</span>
                                    <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true"
                                        DataTextField="text" DataValueField="value"
                                        DataSource='<%# TransactionIdentifiers() %>'
                                        OnSelectedIndexChanged="TransactionIdentifierDropDown_SelectedIndexChanged">
                                    </asp:DropDownList>
                                    <span class="formhelp">Select the transaction id to edit.</span>
                                </p>
                            </asp:Panel>
                            <p>
                                <div class="ExpandableHeader">
                                    <img alt="plus" src="images/plus.svg" class="expandicon" />
                                    Transaction Type XPath
                                </div>
                                <div class="ExpandableBody">
                                    <div id="TransactionXPathOptions">
                                        <p>
                                            <span class="inputname">XPath</span>
                                            <uc:PathValidator ID="RecordXPathPathValidator" runat="server" PathSyntax="XPath" ValidationGroup="AllControls" />
                                            <span class="formhelp">Enter the relative XPath of the transaction type.</span>
                                        </p>
                                    </div>
                                </div>
                            </p>
                            <div class="fieldMappingGrid">
                                <syncfusion:GridGroupingControl ID="FieldMappingGrid" runat="server"
                                    BorderCollapse="1"
                                    DragSelectionBackColor="Yellow"
                                    AutoFormat="VS 2008"
                                    DataMember="DefaultView"
                                    DataSourceCachingMode="0"
                                    ShowGroupDropArea="False"
                                    EnableCallbacks="False"
                                    PageSize="15"
                                    PageIndexButtonCount="7"
                                    PostBackOnRowDblClick="True"
                                    OnBarButtonItemClicked="FieldMappingGrid_BarButtonItemClicked"
                                    OnPreRender="FieldMappingGrid_PreRender"
                                    OnDataSourceControlRowUpdating="FieldMappingGrid_DataSourceControlRowUpdating">
                                    <TableDescriptor AllowNew="False" AllowEdit="True" AllowRemove="False"
                                        OnCurrentRecordContextChange="FieldMappingGrid_CurrentRecordContextChange">
                                        <FormModeTemplate>
                                            <div class="contentfld">
                                                <span class="inputname">Field Name</span>
                                                <asp:TextBox ID="NameTB" runat="server" CssClass="textfield small" Enabled="false" Text='<%# GetFieldText("name", Container) %>'></asp:TextBox>
                                                <span class="inputname">Export Field</span>
                                                <asp:CheckBox ID="ExportFldChkBox" runat="server" Checked='<%# GetBoolFieldValue("export", Container) %>' />
                                                <span class="inputname">Is Relative XPath</span>
                                                <asp:CheckBox ID="RelativeXPathChkBox" runat="server" Checked='<%# GetBoolFieldValue("isrelative", Container) %>' />
                                                <span class="inputname">XPath</span>
                                                <uc:PathValidator ID="FieldXPathValidator" runat="server" PathSyntax="XPath" ValidationGroup="AllControls"
                                                    XmlNamespaceControl='<%# GetXmlDeclarer %>'
                                                    Path='<%# GetFieldText("xpath", Container) %>' />
                                                <span class="inputname">Attribute</span>
                                                <asp:TextBox ID="AttributeTB" runat="server" CssClass="textfield large" Enabled="true" Text='<%# GetFieldText("attribname", Container) %>'></asp:TextBox>
                                                <asp:RegularExpressionValidator ID="AttributeTBRegExpValidator" runat="server"
                                                    ErrorMessage="Attribute fields may only contain characters A-Z, 0-9, _, :, ."
                                                    ValidationExpression="^[a-zA-Z_:][-a-zA-Z0-9_:.]+$"
                                                    Enabled="true"
                                                    SetFocusOnError="true"
                                                    ControlToValidate="AttributeTB"
                                                    Display="Dynamic"
                                                    ValidationGroup="AllControls"></asp:RegularExpressionValidator>
                                                <span class="inputname">Enclose Value in CDATA</span>
                                                <asp:CheckBox ID="UseCDATAChkBox" runat="server" Checked='<%# GetBoolFieldValue("usecdata", Container) %>' />
                                                <span class="inputname" style="visibility: hidden">Field Validations</span>
                                                <!-- <div class="fieldvalidators" style="visibility:hidden">
                                            <div>
                                                <iman:NumericTextbox ID="MinLengthTB" runat="server" CssClass="textfield intvalidator left gap" Enabled="true" Format="0" Decimals="0"
                                                    Value='<%# GetNumericValue(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH, Container) %>' />
                                                <iman:NumericTextbox ID="MaxLengthTB" runat="server" CssClass="textfield intvalidator left gap" Enabled="true" Format="0" Decimals="0"
                                                    Value='<%# GetNumericValue(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH, Container) %>' />
                                                <asp:CheckBox ID="RequiredCB" runat="server" Checked='<%# GetBoolFieldValue(Pelrobex.Resources.GlobalResources.XML_ATTR_XML_WRITE_REQUIRED, Container) %>' /></div>
                                            <div>
                                                <br />
                                                <span class="formhelp left gap">Minimum</span> <span class="formhelp left gap">Maximum</span>
                                                <span class="formhelp left gap">Required</span>
                                            </div>
                                        </div> -->
                                            </div>
                                        </FormModeTemplate>
                                        <VisibleColumns>
                                            <syncfusion:GridVisibleColumnDescriptor Name="name" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="type" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="export" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="xpath" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="isrelative" />
                                            <syncfusion:GridVisibleColumnDescriptor Name="attributename" />
                                        </VisibleColumns>
                                        <Columns>
                                            <syncfusion:GridColumnDescriptor Name="hashcode" MappingName="hashcode" HeaderText="HashCode" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="name" MappingName="name" HeaderText="Field Name" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="export" MappingName="export" HeaderText="Export" Width="40" />
                                            <syncfusion:GridColumnDescriptor Name="isrelative" MappingName="isrelative" HeaderText="Relative" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="xpath" MappingName="xpath" HeaderText="XPath" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="type" MappingName="type" HeaderText="Type" Width="80" />
                                            <syncfusion:GridColumnDescriptor Name="attribname" MappingName="attribname" HeaderText="Attribute" Width="80" />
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

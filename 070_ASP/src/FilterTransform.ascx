<%@ Control Language="C#" Inherits="Pelrobex.IManWebUI.FilterTransform" %>
<%@ Register TagPrefix="iman" Namespace="Pelrobex.IManWebUI.Controls" Assembly="Pelrobex.IManWebUI" %>
<%@ Register TagPrefix="uc" TagName="TransformIdControl" Src="~/TransformIdControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="DescriptionControl" Src="~/DescriptionControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="TransformPriority" Src="~/TransformPriority.ascx" %>
<%@ Register TagPrefix="uc" TagName="VBScriptEvaluatorControl" Src="~/VBScriptEvaluator/VBScriptEvaluatorControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="AuditControl" Src="~/AuditControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="PreviewGridControl" Src="~/PreviewGrid/PreviewGridControl.ascx" %>
<%@ Register TagPrefix="uc" TagName="SaveCallBackControl" Src="~/SaveCallBack/SaveCallBackControl.ascx" %>
<iman:TranformModelSignalerCtl ID="TranformModelSignaler" runat="server" FieldMappingGridUniqueId=""
    TransformHash='<%# GetTransformDef().HashCode %>'
    UpdatePanelUniqueId='<%# FieldMappingGridUpdatePanel.UniqueID %>' />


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
                                <asp:Button ID="RefreshPreviewButton" runat="server" CssClass="button refresh" Text="Refresh"
                                    OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button ID="SaveChangesButton" runat="server" CssClass="button save" Text="Apply"
                                    ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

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
                                    <asp:DropDownList ID="TransactionIdentifierDropDown" runat="server" AutoPostBack="true"
                                        OnSelectedIndexChanged="TransactionIdentifierDropDown_OnSelectedIndexChanged" />
                                    <span class="formhelp">Select the transaction id to edit.</span>
                                </p>
                            </asp:Panel>
                            <uc:VBScriptEvaluatorControl ID="VBScriptEvaluator" runat="server" EvalTest="true"
                                ShowEvalCheckBox="false" ShowSaveButton="false" AlwaysRebind="false" HeightInLines="12"
                                RecordId='<%# CurrentRecordId() %>' TransformDef='<%# GetTransformDef() %>'
                                OnSaveCallBack="VBScriptEvaluator_SaveCallBack" />
                        </div>
                        <div class="groupbottombtn">
                            <asp:UpdatePanel ID="FldMapButtonUpdatePanel" runat="server" UpdateMode="Conditional">
                                <ContentTemplate>
                                    <div class="leftbuttongrp">
                                        <asp:Button ID="FldMapRefreshBtn" runat="server" CssClass="button refresh" Text="Refresh"
                                            OnClick="RefreshPreview_Click" />
                                    </div>
                                    <div class="middlerightgrp">
                                        <asp:Button ID="FldMapSaveBtn" runat="server" CssClass="button save" Text="Apply"
                                            ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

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
                                <asp:Button ID="AuditRefreshBtn" runat="server" CssClass="button refresh" Text="Refresh"
                                    OnClick="RefreshPreview_Click" />
                            </div>
                            <div class="middlerightgrp">
                                <asp:Button ID="AuditSaveBtn" runat="server" CssClass="button save" Text="Apply"
                                    ValidationGroup="AllControls" OnClick="SaveChangesButton_Click" />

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

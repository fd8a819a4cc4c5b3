<%@ Page MasterPageFile="~/Test/TestHarness.Master" Language="C#"
    AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.Test.VBScriptEvaluatorTest" Debug="true" %>

<%@ Register Src="~/VBScriptEvaluator/VBScriptEvaluatorControl.ascx" TagName="VBScriptEvaluatorControl" TagPrefix="VBScriptEvaluator" %>

<asp:Content ID="Content2" ContentPlaceHolderID="MainContentPlaceHolder" runat="server">
    <div>
        <VBScriptEvaluator:VBScriptEvaluatorControl ShowSaveButton="false" ID="VBScriptEvaluatorCtrl"
            runat="server" EvalTest="false" ShowEvalCheckBox="true"
            FieldName='<%# GetFieldText("fieldName") %>' RecordId='<%# GetFieldText("recordId") %>'
            TransformDef='<%# GetTransformDef() %>' EvalText='<%# GetFieldText("value") %>'>
        </VBScriptEvaluator:VBScriptEvaluatorControl>
    </div>
</asp:Content>

<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="VBScriptEvaluatorControl.ascx.cs" Inherits="Pelrobex.IManWebUI.VBScriptEvaluatorControl" %>
<asp:Panel ID="ScriptPanel" runat="server">
    <div>
        <div id="evalControls">
            <span class="inputname">Enable Script Evaluation</span>
            <asp:CheckBox ID="EvaluateChkBox" runat="server" CssClass="evaludateChkBox" />
        </div>
        <div class="inputname">
            <p id="textBoxHeadingLabel"></p>
        </div>

        <div class="eval-function-container">
            <div id="line-numbers" class="eval-function-lines">
            </div>
            <div>
                <asp:TextBox ID="ScriptTextBox" runat="server" TextMode="MultiLine" CssClass="eval-function-textarea"></asp:TextBox>
            </div>
        </div>
    </div>
    <div class="eval-result-container">
        <div class="eval-result-label">
            Syntax Check
        </div>
        <div>
            <img src="" id="syntaxOKImage" class="scriptEvalExceptionImage" />
        </div>
        <div id="evaluationResult">
            <p id="exceptionLabel" class="inputname"></p>
        </div>
    </div>
</asp:Panel>

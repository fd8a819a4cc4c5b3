<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CustomPropertySetsSetup.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.CustomPropertySetsSetup" %>

<h3>Custom Property Sets</h3>

<div id="CustomPropertySetsGrid"></div>

<script id="CustomPropertySetTpl" type="text/x-template">
    <div>
        <div class="normal-token" >
            <div class="form-row">
                <div class="form-group col-md-12">
                    <br>
                    <div class="form-group">
                        <label class="" for="Name">Custom Property Set Name</label>
                        <span class="e-float-line"></span>
                        <input id="Name" name="Name" type="text" value="${if(isAdd)}${else}${Name}${/if}"/>
                    </div>
                </div>
            </div>
        </div>
    </div>
</script>

<asp:HiddenField runat="server" ID="CustomPropertySetId" ClientIDMode="Static" />
<asp:Button ID="CustomPropertySetIdButton" runat="server" CssClass="hidden" ClientIDMode="Static" OnClick="OnClick"/>

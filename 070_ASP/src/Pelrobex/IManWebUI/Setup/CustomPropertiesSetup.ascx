<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="CustomPropertiesSetup.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.CustomPropertiesSetup" %>

<script id="CustomPropertyTypeTpl" type="text/x-template">
${if(Configuration.CustomPropertyType===1)} String ${/if}
${if(Configuration.CustomPropertyType===2)} Boolean ${/if}
</script>

<script id="CustomPropertyTpl" type="text/x-template">
<div class="CustomPropertyName">
    <div class="form-group col-md-12">
        <br>
        <div class="form-group">
            <label class="" for="Name">Custom Property Name</label>
            <span class="e-float-line"></span>
            <input id="Name" name="Name" type="text" value="${if(isAdd)}${else}${Name}${/if}"/>
        </div>
    </div>
</div>
<div class="CustomPropertyType">
    <div class="form-group col-md-12">
        <br>
        <div class="form-group">
            <label class="" for="Type">Custom Property Type</label>
            <span class="e-float-line"></span>
            <input id="Type" name="Type" />
        </div>
    </div>
</div>
<div class="CustomPropertyConstraintMaxLength">
    <div class="form-group col-md-12">
        <br>
        <div class="form-group">
            <label class="" for="MaxLength">Max Length</label>
            <span class="e-float-line"></span>
            <input id="MaxLength" name="MaxLength" type="text" />
        </div>
    </div>
</div>

</script>

<h3><span id="CustomPropertySetName"></span> CUSTOM PROPERTIES</h3>
<input type="hidden" name="CustomPropertySetId" id="CustomPropertySetId">

<div id="CustomPropertiesPlaceHolder"></div>
<asp:Button ID="SaveRtnBtn" runat="server" CssClass="button save save-pad-top" Width="90px" Text="Return" />

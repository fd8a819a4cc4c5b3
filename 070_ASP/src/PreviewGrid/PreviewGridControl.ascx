<%@ Control Language="C#" AutoEventWireup="true" Inherits="Pelrobex.IManWebUI.PreviewGridControl" %>

<div id="previewTabElement" style="overflow: hidden;"></div>

<div id="previewTab" style="display: none" class="designTab">
    <div class="p3">
        <div id="previewgrid-wrapper">
            <div id="previewgrid-content">
                <div id="previewgrid-status"></div>
                <div id="preview-spin-outer">
                    <div id="preview-spin">
                        <div class="bounce1"></div>
                        <div class="bounce2"></div>
                        <div class="bounce3"></div>
                    </div>
                </div>
            </div>
        </div>

        <div class="previewarea">
            <div id="previewGrid">
            </div>
        </div>
    </div>
</div>
<div id="traceTab" style="display: none" class="designTab">
    <div class="p3">
        <div id="traceContents" class="previewTraceContents"></div>
    </div>
</div>

<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="EmailGrps.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.EmailGrps" %>

<h3>Email Groups</h3>

<div id="EmailGrpsGrid"></div>

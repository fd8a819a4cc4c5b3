<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="PopServers.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.PopServers" %>

<h3>POP3 Servers</h3>

<div id="PopServersGrid"></div>

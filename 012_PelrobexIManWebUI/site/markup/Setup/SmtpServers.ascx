<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="SmtpServers.ascx.cs" Inherits="Pelrobex.IManWebUI.Setup.SmtpServers" %>

<h3>SMTP Servers</h3>

<div id="SmtpServersGrid"></div>

<%@ Application Inherits="Pelrobex.IManWebUI.Global" Language="C#" %>

<%@ Control Language="C#" ClassName="Precompiled.auditcontrol_ascx" Inherits="ASP.auditcontrol_ascx" %>

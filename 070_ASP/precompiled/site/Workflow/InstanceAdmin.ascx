<%@ Control Language="C#" ClassName="Precompiled.workflow_instanceadmin_ascx" Inherits="ASP.workflow_instanceadmin_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.workflow_definitionadmin_ascx" Inherits="ASP.workflow_definitionadmin_ascx" %>

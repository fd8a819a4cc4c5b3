<%@ Control Language="C#" ClassName="Precompiled.workflow_formviewer_ascx" Inherits="ASP.workflow_formviewer_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.workflow_documentviewer_ascx" Inherits="ASP.workflow_documentviewer_ascx" %>

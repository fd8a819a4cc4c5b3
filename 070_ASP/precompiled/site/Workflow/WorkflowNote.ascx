<%@ Control Language="C#" ClassName="Precompiled.workflow_workflownote_ascx" Inherits="ASP.workflow_workflownote_ascx" %>

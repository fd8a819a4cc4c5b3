<%@ Control Language="C#" ClassName="Precompiled.workflow_workflowform_ascx" Inherits="ASP.workflow_workflowform_ascx" %>

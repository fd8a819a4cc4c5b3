<%@ Control Language="C#" ClassName="Precompiled.workflow_workflowusers_ascx" Inherits="ASP.workflow_workflowusers_ascx" %>

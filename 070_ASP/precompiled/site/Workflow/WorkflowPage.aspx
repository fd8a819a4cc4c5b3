<%@ Page Language="C#" ClassName="Precompiled.workflow_workflowpage_aspx" Inherits="ASP.workflow_workflowpage_aspx" %>

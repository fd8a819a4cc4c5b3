<%@ Page Language="C#" ClassName="Precompiled.workflow_formviewerpage_aspx" Inherits="ASP.workflow_formviewerpage_aspx" %>

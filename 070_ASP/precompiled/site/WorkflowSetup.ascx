<%@ Control Language="C#" ClassName="Precompiled.workflowsetup_ascx" Inherits="ASP.workflowsetup_ascx" %>

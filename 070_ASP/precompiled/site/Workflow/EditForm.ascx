<%@ Control Language="C#" ClassName="Precompiled.workflow_editform_ascx" Inherits="ASP.workflow_editform_ascx" %>

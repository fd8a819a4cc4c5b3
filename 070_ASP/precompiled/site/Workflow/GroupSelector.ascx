<%@ Control Language="C#" ClassName="Precompiled.workflow_groupselector_ascx" Inherits="ASP.workflow_groupselector_ascx" %>

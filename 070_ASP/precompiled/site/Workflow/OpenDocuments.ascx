<%@ Control Language="C#" ClassName="Precompiled.workflow_opendocuments_ascx" Inherits="ASP.workflow_opendocuments_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.setup_versions_ascx" Inherits="ASP.setup_versions_ascx" %>

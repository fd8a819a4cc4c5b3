<%@ Control Language="C#" ClassName="Precompiled.setup_httplistenerendpoint_ascx" Inherits="ASP.setup_httplistenerendpoint_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.setup_webservicelookup_ascx" Inherits="ASP.setup_webservicelookup_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.setup_proxyservers_ascx" Inherits="ASP.setup_proxyservers_ascx" %>

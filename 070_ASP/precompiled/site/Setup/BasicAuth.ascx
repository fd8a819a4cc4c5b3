<%@ Control Language="C#" ClassName="Precompiled.setup_basicauth_ascx" Inherits="ASP.setup_basicauth_ascx" %>

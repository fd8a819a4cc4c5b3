<%@ Control Language="C#" ClassName="Precompiled.setup_webservicebehaviour_ascx" Inherits="ASP.setup_webservicebehaviour_ascx" %>

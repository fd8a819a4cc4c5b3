<%@ Control Language="C#" ClassName="Precompiled.setup_webuser_ascx" Inherits="ASP.setup_webuser_ascx" %>

<%@ Control Language="C#" ClassName="Precompiled.setup_oauthscriptctl_ascx" Inherits="ASP.setup_oauthscriptctl_ascx" %>

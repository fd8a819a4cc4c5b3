<%@ Control Language="C#" ClassName="Precompiled.memberpages_userconfig_ascx" Inherits="ASP.memberpages_userconfig_ascx" %>

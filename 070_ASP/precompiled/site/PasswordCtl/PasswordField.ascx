<%@ Control Language="C#" ClassName="Precompiled.passwordctl_passwordfield_ascx" Inherits="ASP.passwordctl_passwordfield_ascx" %>

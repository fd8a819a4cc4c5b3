<%@ Control Language="C#" ClassName="Precompiled.errorreport_ascx" Inherits="ASP.errorreport_ascx" %>

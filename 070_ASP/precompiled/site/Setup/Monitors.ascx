<%@ Control Language="C#" ClassName="Precompiled.setup_monitors_ascx" Inherits="ASP.setup_monitors_ascx" %>

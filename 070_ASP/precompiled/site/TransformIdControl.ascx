<%@ Control Language="C#" ClassName="Precompiled.transformidcontrol_ascx" Inherits="ASP.transformidcontrol_ascx" %>

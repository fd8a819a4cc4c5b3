<%@ Control Language="C#" ClassName="Precompiled.formurlwriterfieldcontrol_ascx" Inherits="ASP.formurlwriterfieldcontrol_ascx" %>
